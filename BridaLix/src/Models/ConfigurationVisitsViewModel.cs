/*
 * An internal class, having no access modifier, that holds only the UtilizarQRParaTransporte flag.
 */
namespace BridaLix.Models
{
    class ConfigurationVisitsViewModel
    {
        public bool UtilizarQRParaTransporte { get; set; }
    }
}
