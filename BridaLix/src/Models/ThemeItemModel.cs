/*
 * One selectable theme entry; check and UnCheck set IsChecked together with its two color strings,
 * and UnCheck gives the mark the same color as its background.
 */
namespace BridaLix.Models
{
    public class ThemeItemModel
    {
        public string Nombre { get; set; }
        public int Id { get; set; }
        public bool IsChecked { get; set; }
        public string CheckBackColor { get; set; }
        public string CheckColor { get; set; }

        public void check()
        {
            IsChecked = true;
            CheckBackColor = "#08c95e";
            CheckColor = "#ffffff";
        }
        public void UnCheck()
        {
            IsChecked = false;
            CheckBackColor = "#e3e3e3";
            CheckColor = "#e3e3e3";
        }
    }
}
