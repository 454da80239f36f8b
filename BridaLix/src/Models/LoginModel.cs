/*
 * Carries login data: user name and password, token and its hash, and user type. It also holds the
 * OneSignal id, the device login code, a UserData flag, and name, last name, email and phone
 * fields.
 */
namespace BridaLix.Models
{
    public class LoginModel
    {
        public string Password { get; set; }
        public string Token { get; set; }
        public string TokenHash { get; set; }
        public string Usuario { get; set; }
        public int UserType { get; set; }
        public string OneSignalId { get; set; }
        public string DeviceLoginCode { get; set; }
        public bool UserData { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Phono { get; set; }
    }
}
