/*
 * Display data for one access option: a title, instructions, a QR code string and a ShowCall flag,
 * built on ObservableObject with base(false).
 */
namespace BridaLix.Models
{
    public class AccessOptionModel : ObservableObject
    {
        private long _clienteId;
        private long _accesoId;
        private int _puerta;

        public string Title { get; set; }
        public string TypeAccessInstructions { get; set; }
        public string CodigoQr { get; set; }
        public bool ShowCall { get; set; }

        public AccessOptionModel() : base(false)
        {
        }
    }
}
