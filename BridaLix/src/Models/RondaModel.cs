/*
 * Describes one patrol round: name, enabled flag, center coordinates and radius as strings, a
 * numeric pin radius, its checkpoints and its schedules.
 */
using System.Collections.Generic;

namespace BridaLix.Models
{
    public class RondaModel
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public bool Enabled { get;set; }
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        public string Radio { get; set; }
        public double PinAreaRadio { get; set; }
        public List<RondaPointsModel> RondaPoints { get; set; }
        public List<RondaSchedule> RondaSchedules { get; set; }
    }
}
