/*
 * Same shape as PagosMesesModel, except that an int Tipo replaces the Color string.
 */
using static System.Net.Mime.MediaTypeNames;

namespace BridaLix.Models
{
    public class PagosMesesV208Model
    {
        public int Id { get; set; }
        public string Mes { get; set; }
        public string Saldo { get; set; }
        public int Tipo { get; set; }
    }
}
