/*
 * Carries the current password, the new one and its confirmation, plus an integer Oparation code.
 */
namespace BridaLix.Models
{
    public class ChangePassWordModel
    {
        public string CurrentPassWord { get; set; }
        public string NewPassWord { get; set; }
        public string ConfirmPassWord { get; set; }
        public int Oparation { get; set; }
    }
}
