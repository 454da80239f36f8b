/*
 * Represents a visitor's pre-registration for an event and lets the resident accept or deny it
 * through two bindable commands. Both actions share one flow. If IsOnDate is false, they only show
 * an ended-event notice. Otherwise they raise a loading message, post the request's Id and
 * EventoId, and branch on the HTTP status. On OK, a nonzero server error code is shown in a
 * dialog, while a zero code broadcasts LoadSolicitudes. Unauthorized passes a retry callback to
 * App.Logout.CheckToken and routes its failure states to ErrorToken. Dialog must be assigned
 * before a command runs, since every message goes through it.
 */
using BridaLix.Services;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class EventPreRegistroModel : ObservableObject
    {
        /// <summary>
        /// Both constructors pass false to the ObservableObject base and start with ShowItem true.
        /// With this one, Dialog stays null until it is set.
        /// </summary>
        public EventPreRegistroModel() : base(false)
        {
            ShowItem = true;
            // Each command returns as soon as its method reaches its first await.
            AcceptRequestCommand = new Command(() => { AcceptRequest(); });
            DenyRequestCommand = new Command(() => { DenyRequest(); });
        }

        /// <summary>
        /// Same setup as above, with the dialog service supplied up front.
        /// </summary>
        public EventPreRegistroModel(IDialogService dialog) : base(false)
        {
            Dialog = dialog;
            ShowItem = true;
            AcceptRequestCommand = new Command(() => { AcceptRequest(); });
            DenyRequestCommand = new Command(() => { DenyRequest(); });
        }

        /// <summary>
        /// Backing field for ShowItem, updated through SetProperty.
        /// </summary>
        private bool _showItem;

        public long Id { get; set; }
        public long EventoId { get; set; }
        public string NombreVisita { get; set; }
        public string CorreoElectronico { get; set; }
        public string Placas { get; set; }
        public string Vehiculo { get; set; }
        public DateTime AddedDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public int Estado { get; set; }
        public int EstadoCancelar { get; set; }
        /// <summary>
        /// IsOnDate gates both commands: when it is false, no request is sent at all.
        /// </summary>
        public bool IsOnDate { get; set; }
        /// <summary>
        /// Only this property goes through SetProperty; the others are plain auto-properties.
        /// </summary>
        public bool ShowItem
        {
            get => _showItem; set
            {
                SetProperty(ref _showItem, value);
            }
        }
        public ICommand AcceptRequestCommand { get; set; }
        public ICommand DenyRequestCommand { get; set; }
        public IDialogService Dialog { get; set; }

        public async void AcceptRequest()
        {
            if (IsOnDate)
            {
                HttpHelper<PreregistroModel> service = new HttpHelper<PreregistroModel>();
                // The loading message goes out before the post, and the matching false is sent
                // after every status branch below.
                MessagingCenter.Send<EventPreRegistroModel, bool>(this, "EventLoadingIndicator", true);
                // Only Id and EventoId are set in the request body.
                var response = await service.PostServiceDataAsync("Evento/Solicitud", new PreregistroModel { Id = this.Id, EventoId = this.EventoId });
                // For example, status 200 with ErrorCode 3 shows that error's message, while
                // status 200 with ErrorCode 0 sends LoadSolicitudes with an empty string.
                if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    if (response.Error.ErrorCode != 0)
                        await Dialog.ShowMessage(response.Error.Message, "Aviso");
                    else
                        MessagingCenter.Send<EventPreRegistroModel, string>(this, "LoadSolicitudes", "");
                }
                else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // CheckToken gets this same method as the retry, so a retry runs the whole
                    // flow again, including a new loading message. CheckToken is not awaited, so
                    // the loading false below is sent right after it returns.
                    App.Logout.CheckToken(() => AcceptRequest(), (s) => ErrorToken(s));
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                }
                else
                {
                    await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más trade", "Aviso");
                }
                MessagingCenter.Send<EventPreRegistroModel, bool>(this, "EventLoadingIndicator", false);
            }
            else
            {
                await Dialog.ShowMessage("Evento terminado", "Aviso");
            }
        }

        /// <summary>
        /// Mirrors AcceptRequest step for step. It differs only in posting to
        /// Evento/RechazarSolicitud and in retrying itself, so a change to one flow must be matched
        /// here.
        /// </summary>
        public async void DenyRequest()
        {
            if (IsOnDate)
            {
                HttpHelper<PreregistroModel> service = new HttpHelper<PreregistroModel>();
                MessagingCenter.Send<EventPreRegistroModel, bool>(this, "EventLoadingIndicator", true);
                var response = await service.PostServiceDataAsync("Evento/RechazarSolicitud", new PreregistroModel { Id = this.Id, EventoId = this.EventoId });
                if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    if (response.Error.ErrorCode != 0)
                        await Dialog.ShowMessage(response.Error.Message, "Aviso");
                    else
                        MessagingCenter.Send<EventPreRegistroModel, string>(this, "LoadSolicitudes", "");
                }
                else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    // Passes this method as the retry, so a successful token check re-runs the
                    // denial.
                    App.Logout.CheckToken(() => DenyRequest(), (s) => ErrorToken(s));
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                }
                else
                {
                    await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más trade", "Aviso");
                }
                MessagingCenter.Send<EventPreRegistroModel, bool>(this, "EventLoadingIndicator", false);
            }
            else
            {
                await Dialog.ShowMessage("Evento terminado", "Aviso");
            }
        }

        /// <summary>
        /// Turns CheckToken failure states into messages: 1 shows the connection notice and 2 a
        /// generic error. Any other value shows nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    break;
                case 2:
                    await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Error");
                    break;
            }
        }
    }
}
