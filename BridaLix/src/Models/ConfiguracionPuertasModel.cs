/*
 * Describes one door: name, description, number and a boolean remote-opening switch. Two integer
 * settings cover guard remote opening and the guard button. It also has an index and a Selected
 * flag.
 */
namespace BridaLix.Models
{
    public class ConfiguracionPuertasModel
    {
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
        public int NumeroPuerta { get; set; }
        public bool AperturaRemota { get; set; }
        public int AperturaRemotaGuardia { get; set; }
        public int BotonGuardia { get; set; }
        public int Indice { get; set; }
        public bool Selected { get; set; }
    }
}
