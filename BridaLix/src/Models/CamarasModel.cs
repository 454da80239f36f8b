/*
 * Describes a camera with its Nombre, BanderaId, Descricion, NumeroCamara kept as a string,
 * RutaFoto and an ExisteDescripcion flag.
 */
namespace BridaLix.Models
{
    public class CamarasModel
    {
        public string Nombre { get; set; }
        public long BanderaId { get; set; }
        public string Descricion { get; set; }
        public string NumeroCamara { get; set; }
        public string RutaFoto { get; set; }
        public bool ExisteDescripcion { get; set; }
    }
}
