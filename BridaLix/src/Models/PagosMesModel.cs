/*
 * Plain record for one payment entry; Monto is a string, so any parsing or formatting happens
 * outside this class.
 */
using System;

namespace BridaLix.Models
{
    public class PagosMesModel
    {
        public string Descripcion { get; set; }
        public DateTime Fecha { get; set; }
        public string Monto { get; set; }
        public string Modifico { get; set; }
        public int Tipo { get; set; }
        public bool Activo { get; set; }
    }
}
