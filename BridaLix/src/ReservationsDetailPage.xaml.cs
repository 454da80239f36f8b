/*
 * Code-behind for a reservation detail page that builds its view model from a ReservationsModel
 * and exchanges MessagingCenter messages with it. The constructor listens for
 * "NoSePuedeElegirEseHorario" replies, and RespuestaReservacion turns each reply into an alert or
 * a navigation. Focus-loss handlers on the date and time pickers adjust the picked values and then
 * send "Cambio" or "CambioDiaCompleto" with an empty payload. TiempoModificado snaps both times to
 * a quarter hour before that message goes out.
 */
using System;
using BridaLix.Services;
using BridaLix.Models;
using BridaLix.ViewModels.Reservations;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
[assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute("BridaLix.Views.Reservations.ReservationsDetailPage.xaml", "Views/Reservations/ReservationsDetailPage.xaml", typeof(global::BridaLix.ReservationsDetailPage))]

namespace BridaLix {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views/Reservations/ReservationsDetailPage.xaml")]
    public partial class ReservationsDetailPage : global::Xamarin.Forms.ContentPage {
        /// <summary>
        /// Picker and image fields declared by the XAML build step for the named elements in the
        /// page markup; the handlers below read and write them directly.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        #pragma warning disable 0169
        private global::FFImageLoading.Forms.CachedImage ImgBill;
        #pragma warning restore 0169
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        #pragma warning disable 0169
        private global::Xamarin.Forms.DatePicker DatePikerFechaInicio;
        #pragma warning restore 0169
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        #pragma warning disable 0169
        private global::Xamarin.Forms.TimePicker TimePikerInicio;
        #pragma warning restore 0169
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        #pragma warning disable 0169
        private global::Xamarin.Forms.DatePicker DatePikerFechaFin;
        #pragma warning restore 0169
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        #pragma warning disable 0169
        private global::Xamarin.Forms.TimePicker TimePikerFin;
        #pragma warning restore 0169
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        #pragma warning disable 0169
        private global::Xamarin.Forms.DatePicker DatePikerFechaReservacion;
        #pragma warning restore 0169

        public ReservationsDetailPage(ReservationsModel model)
        {

            // InitializeComponent must run first so the XAML elements exist before the view model
            // is attached as binding context.
            InitializeComponent();
            DialogService dialogService = new DialogService();
            BindingContext = new ReservationsDetailPageViewModel(model, Navigation, dialogService);
            // The subscription is keyed to this page instance, so each page created receives the
            // view model's "NoSePuedeElegirEseHorario" messages.
            MessagingCenter.Subscribe<ReservationsDetailPageViewModel, string>(this, "NoSePuedeElegirEseHorario", async (sender, arg) =>
            {
                RespuestaReservacion(arg);
            });

        }

        /// <summary>
        /// Reply codes "1" and "2" both mean the slot is unavailable, "3" opens MyReservations with
        /// this page passed in, and any other text is shown as the alert body.
        /// </summary>
        private async void  RespuestaReservacion(string arg)
        {
            if (arg == "1" || arg == "2")
            {
                await DisplayAlert("Mensaje", "Horario No Disponible", "OK");
            }
            else if (arg == "3")
            {
                await Navigation.PushAsync(new MyReservations(this));
            }
            else
            {
                await DisplayAlert("Mensaje", arg, "OK");
            }
        }
        /// <summary>
        /// The end date and its minimum are set from the start date before any check, so the end
        /// cannot precede the chosen start.
        /// </summary>
        private void DatePicker_Unfocused_Inicio(object sender, FocusEventArgs e)
        {
            DatePikerFechaFin.Date = DatePikerFechaInicio.Date;
            DatePikerFechaFin.MinimumDate = DatePikerFechaInicio.Date;
            // A start date before today is reset to today with an alert; the change message is
            // sent either way.
            if (DatePikerFechaInicio.Date < DateTime.Today)
            {
                DatePikerFechaInicio.Date = DateTime.Today;
                DisplayAlert("Mensaje", "No es posible elegir una fecha pasada", "OK");
            }
            MessagingCenter.Send<ReservationsDetailPage, string>(this, "Cambio", "");
        }

        private void DatePicker_Unfocused_Fin(object sender, FocusEventArgs e)
        {
            MessagingCenter.Send<ReservationsDetailPage, string>(this, "Cambio", "");
        }

        /// <summary>
        /// The time is rounded before the message is sent, so anything acting on "Cambio" sees the
        /// snapped value.
        /// </summary>
        private void TimePicker_Unfocused_Inicio(object sender, FocusEventArgs e)
        {
            
            TimePikerInicio.Time = TiempoModificado(TimePikerInicio.Time);

            MessagingCenter.Send<ReservationsDetailPage, string>(this, "Cambio", "");
        }

        private void TimePicker_Unfocused_Fin(object sender, FocusEventArgs e)
        {
            
            TimePikerFin.Time = TiempoModificado(TimePikerFin.Time);

            MessagingCenter.Send<ReservationsDetailPage, string>(this, "Cambio", "");
        }
       

        /// <summary>
        /// The reservation date sends a different message, "CambioDiaCompleto", from the start and
        /// end pickers.
        /// </summary>
        private void DatePicker_Unfocused_Reservacion(object sender, FocusEventArgs e)
        {

            MessagingCenter.Send<ReservationsDetailPage, string>(this, "CambioDiaCompleto", "");
        }


        /// <summary>
        /// Rounds to the nearest quarter hour by minute bands: 0–7 gives :00, 8–21 gives :15, 22–36
        /// gives :30, 37–51 gives :45, and 52–59 moves up to the next whole hour. For example,
        /// 10:07 becomes 10:00, 10:22 becomes 10:30 and 10:52 becomes 11:00.
        /// </summary>
        private TimeSpan TiempoModificado(TimeSpan tiempoElegido)
        {
           
            TimeSpan tiempoReal; 
            int minutos = tiempoElegido.Minutes;
            int horas = tiempoElegido.Hours;
            if(minutos < 8)
            {
            tiempoReal = new TimeSpan(tiempoElegido.Hours, 00, 00);

            }
            else if(minutos < 22)
            {
            tiempoReal = new TimeSpan(tiempoElegido.Hours, 15, 00);
            }
            else if (minutos < 37)
            {
                tiempoReal = new TimeSpan(tiempoElegido.Hours, 30, 00);
            }
            else if (minutos < 52)
            {
                tiempoReal = new TimeSpan(tiempoElegido.Hours, 45, 00);
            }
            else if (minutos <= 59 && horas == 23)
            {
                tiempoReal = new TimeSpan(horas, minutos, 00);
            }
               
            else
            {
                tiempoReal = new TimeSpan(tiempoElegido.Hours + 1, 00, 00);
            }
            return tiempoReal;
        }


    }
}
