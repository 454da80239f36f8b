/*
 * Pairs an RFID tag string with an integer state code.
 */
namespace BridaLix.Models
{
    public class RfidModel
    {
        public string RFID { get; set; }
        public int State { get; set; }
    }
}
