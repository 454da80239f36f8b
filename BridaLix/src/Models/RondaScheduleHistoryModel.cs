/*
 * Record of one run of a scheduled round: distance, start and end times, route image, schedule and
 * round ids, points reached out of the total, and a state code.
 */
using System;

namespace BridaLix.Models
{
    public class RondaScheduleHistoryModel
    {
        public long Id { get; set; }

        public double DistanciaRecorrida { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public string ImagenRecorrido { get; set; }

        public long RondaHorarioId { get; set; }
        public long RondaId { get; set; }
        public int Puntos { get; set; }
        public int TotalPuntos { get; set; }
        public int Estado { get; set; }
    }
}
