/*
 * Describes one expense: description, amount, date, note, invoice number, category and image. The
 * month and year it counts in are kept apart from Fecha. BaseModel supplies Id, timestamps and
 * Error.
 */
using System;

namespace BridaLix.Models
{
    public class EgresoAportacionModel : BaseModel
    {
        public string Descripcion { get; set; }
        public double Cantidad { get; set; }
        public DateTime Fecha { get; set; }
        public int Mes { get; set; }
        public int Anio { get; set; }
        public string Nota { get; set; }
        public string NumeroFactura { get; set; }
        public string Categoria { get; set; }
        public string Imagen { get; set; }
    }
}
