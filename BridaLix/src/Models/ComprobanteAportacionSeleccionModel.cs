/*
 * Gathers the data for choosing and submitting a contribution receipt. It holds the family's four
 * totals and month list, address, family name and id, and image. It also holds the chosen
 * description, amount, Principal flag, month, year and note. A basic-mode flag sits next to an
 * AdvancedPaymentCofigModel instance.
 */
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class ComprobanteAportacionSeleccionModel : BaseModel
    {
        public double Total { get; set; }
        public double TotalAdicional { get; set; }
        public double TotalFuturo { get; set; }
        public double TotalAdicionalFuturo { get; set; }
        public List<AportacionesMesModel> ListaAportacionesMeses { get; set; }
        public string Direccion { get; set; }
        public string Familia { get; set; }
        public long FamiliaId { get; set; }
        public string Imagen { get; set; }

        public string Descripcion { get; set; }
        public double Cantidad { get; set; }
        public bool Principal { get; set; }
        public int Mes { get; set; }
        public int Anio { get; set; }
        public string Nota { get; set; }
        public bool PermitirModoBasico { get; set; }
        public AdvancedPaymentCofigModel AdvancedPaymentCofig { get; set; }
    }
}
