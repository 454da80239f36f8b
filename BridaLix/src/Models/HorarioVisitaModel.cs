/*
 * One day's visiting window for a scheduled visit: day number, an active flag, start and end times
 * of day, and the visit's id.
 */
using System;

namespace BridaLix.Models
{
    public class HorarioVisitaModel: BaseModel
    {
        public int Dia { get; set; }
        public bool Activo { get; set; }
        public TimeSpan HoraInicio { get; set; }
        public TimeSpan HoraFin { get; set; }
        public long VisitaProgramadaId { get; set; }
    }
}
