/*
 * Plain holder for the Aperturas and AperturasMes counts and the PasswordTeclado and
 * CodigoInterfon strings.
 */
namespace BridaLix.Models
{
    public class AccessibilityModel
    {
        public long Aperturas { get; set; }
        public long AperturasMes { get; set; }
        public string PasswordTeclado { get; set; }
        public string CodigoInterfon { get; set; }
    }
}
