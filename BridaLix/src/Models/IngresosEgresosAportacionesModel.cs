/*
 * Holds income and expense totals at several scopes: overall, year, month, filter and subtotal,
 * each as a pair of doubles. It also carries the currency format, the expense and income entry
 * lists, and the chosen income and expense category ids.
 */
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class IngresosEgresosAportacionesModel
    {
        public double IngresosTotales { get; set; }
        public double EgresosTotales { get; set; }
        public double IngresosAnio { get; set; }
        public double EgresosAnio { get; set; }
        public double IngresosMes { get; set; }
        public double EgresosMes { get; set; }
        public double IngresosFiltro { get; set; }
        public double EgresosFiltro { get; set; }
        public double IngresosSubtotal { get; set; }
        public double EgresosSubtotal { get; set; }
        /// <summary>
        /// A NumberFormatInfo that can be passed as the format provider when these doubles are
        /// turned into currency text.
        /// </summary>
        public System.Globalization.NumberFormatInfo FormatoMoneda { get; set; }
        public List<EgresoAportacionModel> ListaEgresos { get; set; }
        public List<IngresoAportacionModel> ListaIngresos { get; set; }
        public long CategoriaIngresoId { get; set; }
        public long CategoriaEgresoId { get; set; }
    }
}
