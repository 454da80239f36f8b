/*
 * Describes one shared-area reservation for display: cost, schedule, status with its color,
 * rejection note and QR code. Its two commands do no work themselves. They publish MessagingCenter
 * messages carrying this reservation's Id or QR code, so whichever subscriber listens can open a
 * menu or a QR preview.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class ReservationsModel
    {
        public long Id { get; set; }
        public string Titulo { get; set; }
        public string Descripcion { get; set; }
        public string Costo { get; set; }
        public string Disponibilidad { get; set; }
        public string Imagen { get; set; }
        public string CodigoQr { get; set; } 
        public int Estado { get; set; }
        public string EstadoDescripcion { get; set; } 
        public double CostoTotal { get; set; }
        public string ColorEstado { get; set; }
        public string TiempoRenta { get; set; }
        public bool ShowQr { get; set; }
        public long AreaCompartidaId { get; set; }
        public string Solicitante { get; set; }
        public string NotaRechazo { get; set; }
        public bool ExisteNotaRechazo { get; set; }
        public bool IsVisibleImagen { get; set; }
        public bool ExisteImagen { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime FechaHoraInicio { get; set; }
        public DateTime FechaHoraFin { get; set; }
        public TimeSpan HoraInicio { get; set; }
        public TimeSpan HoraFin { get; set; }
        public DateTime FechaLimiteReservacion { get; set; }
        public string Dia { get; set; }
        public TimeSpan HoraInicioDisponible { get; set; }
        public TimeSpan HoraFinDisponible { get; set; }
        public int Tipo { get; set; }
        public ICommand MenuCommand { get; set; }
        public ICommand QrOpenCommand { get; set; }

        public ReservationsModel()
        {
            // Both commands are bound once here and read Id and CodigoQr at execution time, so
            // later changes to those properties are picked up.
            MenuCommand = new Command(Menu);
            QrOpenCommand = new Command(QrOpen);
        }

        public void Menu()
        {
            // A subscriber must use the same message name, sender type ReservationsModel and
            // argument type long to receive this.
            MessagingCenter.Send<ReservationsModel, long>(this, "OpenMenu", Id);
        }

        public void QrOpen()
        {
            // The QR string is sent as is, with no empty check.
            MessagingCenter.Send<ReservationsModel, string>(this, "QrPreview", CodigoQr);
        }
    }
}
