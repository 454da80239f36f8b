/*
 * Settings for paying ahead: deadline and current dates, flags for advance, annual-discount and
 * any-month annual payment, a maximum month count, monthly and annual amounts, and a PaymentType.
 */
using System;

namespace BridaLix.Models
{
    public class AdvancedPaymentCofigModel
    {
        public DateTime DeadLineDate { get; set; }
        public DateTime CurrentDate { get; set; }
        public bool AllowAdvancedPayments { get; set; }
        public bool  AllowAnnualDiscount { get; set; }
        public bool AllowAnnualAnyMounthPayment { get; set; }
        public int MaxMonthsToAllowAdvancedPay { get; set; }
        public double MonthDebit { get; set; }
        public double AnnualDebit { get; set; }
        public Helpers.Enums.PaymentType PaymentType { get; set; }
    }
}
