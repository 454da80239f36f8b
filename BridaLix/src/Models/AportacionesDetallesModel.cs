/*
 * Holds a family's contribution details for one selected year: address, family name, payment mode
 * and agreement note. It keeps four totals: regular and additional, each for now and for the
 * future. Each total has its own status text, color string and show flag. It also carries the
 * month entries with their charges and payments, and the list of years to choose from.
 */
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class AportacionesDetallesModel
    {
        public string Direccion { get; set; }
        public string Familia { get; set; }
        public double Total { get; set; }
        public double TotalAdicional { get; set; }
        public double TotalFuturo { get; set; }
        public double TotalAdicionalFuturo { get; set; }
        public bool Convenio { get; set; }
        public bool Activo { get; set; }
        public string ModoDePago { get; set; }
        public string NotaConvenio { get; set; }
        public int AnioSeleccionado { get; set; }
        public bool MostrarNotaConvenio { get; set; }
        /// <summary>
        /// The Estado, Color and Mostrar properties repeat the same three-part pattern for each of
        /// the four totals.
        /// </summary>
        public string EstadoTotal { get; set; }
        public string ColorTotal { get; set; }
        public string EstadoTotalAdicional { get; set; }
        public string ColorTotalAdicional { get; set; }
        public bool MostrarTotalAdicional { get; set; }
        public string EstadoTotalFuturo { get; set; }
        public string ColorTotalFuturo { get; set; }
        public bool MostrarTotalFuturo { get; set; }
        public string EstadoTotalAdicionalFuturo { get; set; }
        public string ColorTotalAdicionalFuturo { get; set; }
        public bool MostrarTotalAdicionalFuturo { get; set; }
        public List<AportacionesMesModel> ListaCargosAbonos { get; set; }
        public List<int> ListaAnios { get; set; }
    }
}
