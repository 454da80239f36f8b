/*
 * A detail row for income or expense: description, amount as text and as a double, date, category,
 * image, check number and invoice number.
 */
using System;

namespace BridaLix.Models
{
    public class IngresoEgresoDetallesModel
    {
        public string Descripcion { get; set; }
        public string Cantidad { get; set; }
        public DateTime Fecha { get; set; }
        public string Categoria { get; set; }
        public double CantidadDouble { get; set; }
        public string Imagen { get; set; }
        public string NumeroCheque { get; set; }
        public string NumeroFactura { get; set; }
    }
}
