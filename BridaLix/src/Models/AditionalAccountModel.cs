/*
 * Fields for an added account tied to a resident by ResidentId: names, phone, user name, email,
 * password with its confirmation, and an integer OperationState.
 */
namespace BridaLix.Models
{
    public class AditionalAccountModel
    {
        public long ResidentId { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Phono { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string PassWord { get; set; }
        public string ConfirmPassword { get; set; }
        public int OperationState { get; set; }





    }
}
