/*
 * Pairs an AdvancedPaymentCofigModel with the list of PayContributionsModel entries named
 * ListaAportacionesMeses.
 */
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class AdvancedDebitListModel
    {
        public AdvancedPaymentCofigModel AdvancedPaymentCofig { get; set; }
        public  List<PayContributionsModel> ListaAportacionesMeses { get; set; }

    }
}
