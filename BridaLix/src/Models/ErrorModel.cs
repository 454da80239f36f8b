/*
 * Carries an error message and a numeric code; EventPreRegistroModel treats any nonzero ErrorCode
 * as a failure and shows its Message.
 */
namespace BridaLix.Models
{
    public class ErrorModel
    {
        public string Message { get; set; }
        public int ErrorCode { get; set; }
    }
}
