/*
 * Carries one OneSignal identifier string.
 */
namespace BridaLix.Models
{
    public class RegisterOneSignalModel
    {
        public string OneSignal { get; set; }
    }
}
