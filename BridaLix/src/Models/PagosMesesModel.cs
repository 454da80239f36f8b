/*
 * Plain record for one month row, with Saldo and Color both held as strings.
 */
using static System.Net.Mime.MediaTypeNames;

namespace BridaLix.Models
{
    public class PagosMesesModel
    {
        public int Id { get; set; }
        public string Mes { get; set; }
        public string Saldo { get; set; }
        public string Color { get; set; }
    }
}
