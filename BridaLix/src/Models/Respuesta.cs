/*
 * Generic reply with a message text and an integer status code.
 */
namespace BridaLix.Models
{
    public class Respuesta
    {
        public string Mensaje { get; set; }

        public int Estado { get; set; }

    }
}
