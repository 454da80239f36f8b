/*
 * Carries a single email address for a password recovery request.
 */
namespace BridaLix.Models
{
    public class PassWordRecoveryModel
    {
        public string Email { get; set; }
    }
}
