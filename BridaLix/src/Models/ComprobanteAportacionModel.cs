/*
 * Describes one contribution receipt for a family and address. It holds description, amount, note,
 * image, an integer state with a rejection note, who modified it, its type, the original data as
 * text, its folio, and the month and year it applies to. BaseModel supplies Id, dates, Enabled and
 * Error. PosibleRepetido marks a receipt that may duplicate another.
 */
namespace BridaLix.Models
{
    public class ComprobanteAportacionModel : BaseModel
    {
        public string Familia { get; set; }
        public string Direccion { get; set; }
        public string Descripcion { get; set; }
        public double Cantidad { get; set; }
        public string Nota { get; set; }
        public string Imagen { get; set; }
        public int Estado { get; set; }
        public string NotaRechazo { get; set; }
        public string Modifico { get; set; }
        public bool Principal { get; set; }
        public int Tipo { get; set; }
        public string DatosOriginales { get; set; }
        public string Folio { get; set; }
        public bool CrearCargo { get; set; }
        public int Mes { get; set; }
        public string MesNombre { get; set; }
        public int Anio { get; set; }
        public bool PosibleRepetido { get; set; }
    }
}
