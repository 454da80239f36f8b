/*
 * Login token payload: token string, integer user type, Facebook id with a hash field, OneSignal
 * id and device login code.
 */
namespace BridaLix.Models
{
    public class Token
    {
        public string token { get; set; }

        public int UserType { get; set; }
        public string FacebookUserId { get; set; }

        public string OneSignalId { get; set; } //Id de oneSignal
        public string FacebookUserIdHash { get; set; }

        public string DeviceLoginCode { get; set; }
    }
}
