/*
 * Describes a family's balance as a number and as preformatted text. Flags mark its state, a
 * credit balance, an agreement and a sanction, and a cutoff date is included.
 */
using System;

namespace BridaLix.Models
{
    public class FamilyDebitModel
    {
        public double Saldo { get; set; }
        public string SaldoFormato { get; set; }
        public bool Estado { get; set; }
        public bool EsSaldoAFavor { get; set; }
        public bool Convenio { get; set; }
        public bool HasSanction { get; set; }
        public DateTime FechaCorte { get; set; }
    }
}
