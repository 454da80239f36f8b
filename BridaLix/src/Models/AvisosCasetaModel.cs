/*
 * Carries a message with an integer type and the id of the family it concerns.
 */
namespace BridaLix.Models
{
    public class AvisosCasetaModel
    {
        public string Mensaje { get; set; }
        public int Tipo { get; set; }
        public long FamiliaId { get; set; }
    }
}
