/*
 * Describes a payment account: bank, account, CLABE, card and holder, all kept as strings.
 */
namespace BridaLix.Models
{
    public class CuentaPagoModel
    {
        public string Banco { get; set; }
        public string Cuenta { get; set; }
        public string CLABE { get; set; }
        public string Tarjeta { get; set; }
        public string Titular { get; set; }
    }
}
