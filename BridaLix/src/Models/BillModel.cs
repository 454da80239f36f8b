/*
 * Describes a bill entry: description, amount, note, photo path, integer state with a rejection
 * note, concepts, folio and date. It also has Principal and CrearCargo flags. It does not inherit
 * BaseModel, so it declares its own Id.
 */
using System;

namespace BridaLix.Models
{
    public class BillModel
    {
        public long Id { get; set; }
        public string Descripcion { get; set; }
        public double Cantidad { get; set; }
        public string Nota { get; set; }
        public string RutaFoto { get; set; }
        public int Estado { get; set; }
        public string NotaRechazo { get; set; }
        public string Conceptos { get; set; }
        public string Folio { get; set; }
        public bool Principal { get; set; }
        public bool CrearCargo { get; set; }
        public DateTime Fecha { get; set; }
    }
}
