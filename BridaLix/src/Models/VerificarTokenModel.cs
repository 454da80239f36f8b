/*
 * Holds a token, its hash, and a flag for whether the role matched.
 */
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class VerificarTokenModel
    {
        public string Token { get; set; }
        public string TokenHash { get; set; }
        public bool RolCorrecto { get; set; }
    }
}
