/*
 * Describes one month of contributions, keyed by Anio and Mes, with its display name and its
 * regular and additional totals. Four lists split the month's charges and payments into regular
 * and additional. BaseModel supplies Id, dates, Enabled and an Error slot. Flags mark selection,
 * deletability, charge or monthly fee, and editability.
 */
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class AportacionesMesModel : BaseModel
    {
        public int Anio { get; set; }
        public int Mes { get; set; }
        public string MesNombre { get; set; }
        public double Total { get; set; }
        public double TotalAdicional { get; set; }
        public string Color { get; set; }
        public bool Principal { get; set; }
        public string Descripcion { get; set; }
        public System.DateTime DeadlineDate { get; set; }
        public bool Select { get; set; }
        public bool CanBeDeleted { get; set; }
        public bool EsCargo { get; set; }
        public bool EsMensualidad { get; set; }
        /// <summary>
        /// This is nullable, so an entry can carry no linked charge id.
        /// </summary>
        public long? CargosAportacionId { get; set; }
        public bool EditarCargo { get; set; }

        public List<AportacionesCargosModel> ListaAportacionesCargos { get; set; }
        public List<AportacionesAbonosModel> ListaAportacionesAbonos { get; set; }
        public List<AportacionesCargosModel> ListaAportacionesCargosAdicionales { get; set; }
        public List<AportacionesAbonosModel> ListaAportacionesAbonosAdicionales { get; set; }
    }
}
