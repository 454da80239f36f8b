/*
 * Repeats the balance fields of FamilyDebitModel, number, formatted text, flags and cutoff date.
 * It adds the monthly opening count, the keypad password and the intercom code.
 */
using System;

namespace BridaLix.Models
{
    public class FamilyStateModel
    {
        public long AperturasMes { get; set; }
        public double Saldo { get; set; }
        public string SaldoFormato { get; set; }
        public string PasswordTeclado { get; set; }
        public bool Estado { get; set; }
        public bool EsSaldoAFavor { get; set; }
        public bool Convenio { get; set; }
        public bool HasSanction { get; set; }
        public int CodigoInterfon { get; set; }
        public DateTime FechaCorte { get; set; }
    }
}
