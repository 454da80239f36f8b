/*
 * Plain payment-summary record; amounts are kept as strings, and TipoSaldo and
 * EstadoSaldoAdicional are integer codes not interpreted here.
 */
namespace BridaLix.Models
{
    public class PagosModel
    {
		public string Saldo { get; set; }
		public string Familia { get; set; }
		public string Direccion { get; set; }
		public string Mes { get; set; }
		public string Convenio { get; set; }
		public bool EsSaldoAFavor { get; set; }
		public string SaldoAdicional { get; set; }
		public int TipoSaldo { get; set; }
		public int EstadoSaldoAdicional { get; set; }
	}
}
