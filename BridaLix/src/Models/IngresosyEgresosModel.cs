/*
 * Holds the month and overall income, expense and profit figures, all as preformatted strings.
 */
namespace BridaLix.Models
{
    public class IngresosyEgresosModel
    {
        public string TotalMesIngresos { get; set; }
        public string TotalMesEgresos { get; set; }
        public string UtilidadMes { get; set; }
        public string TotalEgresos { get; set; }
        public string TotalIngresos { get; set; }
        public string Utilidad { get; set; }
    }
}
