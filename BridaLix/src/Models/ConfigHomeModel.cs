/*
 * Carries only the flag for using a keypad for access.
 */
namespace BridaLix.Models
{
    public class ConfigHomeModel
    {
        public bool UtilizarTecladoParaAcceso { get; set; }
    }
}
