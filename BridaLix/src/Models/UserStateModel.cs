/*
 * Carries two flags: whether the device login code matched, and main-account status.
 */
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class UserStateModel
    {
        public bool deviceLoginCodeCorrecto { get; set; }
        public bool IsMainAccount { get; set; }
    }
}
