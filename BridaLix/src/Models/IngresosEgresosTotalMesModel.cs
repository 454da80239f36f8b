/*
 * A monthly total tile: amount as text, name, icon, a colors string and a flag for whether details
 * exist.
 */
namespace BridaLix.Models
{
    public class IngresosEgresosTotalMesModel
    {
        public string Cantidad { get; set; }
        public string Nombre { get; set; }
        public string Icono { get; set; }
        public string Colores { get; set; }
        public bool HasDetails { get; set; }
    }
}
