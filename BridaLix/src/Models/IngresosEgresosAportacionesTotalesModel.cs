/*
 * One period's summary row with income, expense and profit already formatted as strings, plus a
 * color for the profit.
 */
namespace BridaLix.Models
{
    public class IngresosEgresosAportacionesTotalesModel
    {
        public string Periodo { get; set; }
        public string IngresosCantidad { get; set; }
        public string EgresosCantidad { get; set; }
        public string UtilidadCantidad { get; set; }
        public string ColorUtilidad { get; set; }
    }
}
