/*
 * Carries a client id, an access id and a door number.
 */
namespace BridaLix.Models
{
    public class CallDataModel
    {
        public long clienteId { get; set; }
        public long IdAcceso { get; set; }
        public int puerta { get; set; }
    }
}
