/*
 * Groups an AccesosModel with an RFID string and the Moroso, AbrirResidenteMoroso, UsoEntrada and
 * UsoSalida flags.
 */
namespace BridaLix.Models
{
    public class AccessParameters
    {
        public AccesosModel Accesos { get; set; }
        public string RFID { get; set; }
        public bool Moroso { get; set; }
        public bool AbrirResidenteMoroso { get; set; }
        public bool UsoEntrada { get; set; }
        public bool UsoSalida { get; set; }
    }
}
