/*
 * Summarizes one finished guard round, deriving a readable duration and a completion percentage
 * from stored times and point counts.
 */
using System;
namespace BridaLix.Models
{
    public class RondaHistorialModel
    {
        string _duracion;
        private double _porcentajeRonda;

        public string Nombre { get; set; }
        public string NombreGuardia { get; set; }
        public string ImagenRecorrido { get; set; }
        public double DistanciaRecorrida { get; set; }
        public int Puntos { get; set; }
        public int TotalPuntos { get; set; }
        public int Estado { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaFin { get; set; }
        public string Duracion
        {
            get
            {
                // Only the time of day is used and the dates are ignored. A negative span gets one
                // day added: 23:30 to 00:45 gives 1h 15min, while 08:00 to 08:40 gives 40min.
                TimeSpan tsInicio = new TimeSpan(FechaInicio.Hour, FechaInicio.Minute, FechaInicio.Second);
                TimeSpan tsFin = new TimeSpan(FechaFin.Hour, FechaFin.Minute, FechaFin.Second);
                TimeSpan duracion = tsFin - tsInicio;
                if (duracion < TimeSpan.Zero) duracion += TimeSpan.FromDays(1);

                if(duracion.Hours > 0)
                {
                    _duracion = $"{duracion.Hours}h {duracion.Minutes}min";
                }
                else
                {
                    _duracion = $"{duracion.Minutes}min";
                }
                return _duracion;
            }
            // The getter recomputes on every read, so a value set here is replaced on the next
            // read.
            set { _duracion = value; }
        }

        public double PorcentajeRonda
        {
            get
            {
                if(TotalPuntos > 0)
                {
                    // Integer division happens before widening, so 7 of 9 points gives 700 / 9 =
                    // 77, not 77.78; when TotalPuntos is 0 the last stored value is returned.
                    _porcentajeRonda = (Puntos * 100) / TotalPuntos;
                }
                return _porcentajeRonda;
            }
            set { _porcentajeRonda = value; }
        }
    }
}
