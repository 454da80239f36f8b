/*
 * Wraps a single boolean permission flag for residents' income and expense data.
 */
namespace BridaLix.Models
{
    public class PermisoIngresosEgresosModel
    {
        public bool PermisoIngresosEgresosResidentes { get; set; }
    }
}
