/*
 * Describes an event: its identifiers and text, the creator with a flag for showing it, a numeric
 * state, start and end dates and an error model.
 */
using System;

namespace BridaLix
{
    public class EventModel
    {
        public long Id { get; set; }

        public string Nombre { get; set; }

        public string Descripcion { get; set; }

        public string IdentificadorEvento { get; set; }

        public string Creador { get; set; }

        public bool ShowCreador { get; set; }

        public int Estado { get; set; }

        public DateTime AddedDate { get; set; }

        public DateTime FechaInicio { get; set; }

        /// <summary>
        /// Start and end times are stored apart from FechaInicio and FechaFin.
        /// </summary>
        public TimeSpan Hora { get; set; }

        public DateTime FechaFin { get; set; }

        public TimeSpan HoraFin { get; set; }

        public Models.ErrorModel Error { get; set; }

    }
}
