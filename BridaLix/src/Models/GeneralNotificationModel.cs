/*
 * A general notification with name, message, subject, active flag and client id, plus check state
 * for a list. check and UnCheck set IsChecked together with both color strings, so the three
 * always change as a set.
 */
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class GeneralNotificationModel: BaseModel
    {
        public string Nombre { get; set; }
        public string Mensaje { get; set; }
        public string Asunto { get; set; }
        public bool Activo { get; set; }
        public long ClienteId { get; set; }
        public bool IsChecked { get; set; }
        public string CheckBackColor { get; set; }
        public string CheckColor { get; set; }

        public void check()
        {
            this.IsChecked = true;
            this.CheckBackColor = "#08c95e";
            this.CheckColor = "#ffffff"; ;
        }
        public void UnCheck()
        {
            this.IsChecked = false;
            this.CheckBackColor = "#e3e3e3";
            // Here the mark gets the same color as its background, so no mark shows when
            // unchecked.
            this.CheckColor = "#e3e3e3"; ;
        }
    }
}
