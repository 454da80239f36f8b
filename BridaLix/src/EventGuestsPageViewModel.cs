/*
 * Shows the guest list for one event. LoadData fetches "Evento/Invitados/{Id}", gives each guest
 * the dialog service and an IsOnDate flag, and switches the page between list, empty, offline and
 * error views. It also reruns whenever a "LoadSolicitudes" message arrives from an
 * EventPreRegistroModel. Selecting a guest opens an action sheet to resend the QR or cancel the
 * invitation; both are refused once the event has ended, and a cancel reloads the list. A 401 on
 * any request goes through App.Logout.CheckToken with the same method as the retry.
 */
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class EventGuestsPageViewModel : ObservableObject
    {
        #region Fields
        private List<EventPreRegistroModel> _eventPreRegistroList;
        private bool _isLoading;
        private bool _noContent;
        private bool _showItems;
        private int _solicitudesCount;
        private bool _showBadRequest;
        private bool _noConexion;
        #endregion
        #region Common Var
        public int SolicitudesCount
        {
            get { return _solicitudesCount; }
            set { SetProperty(ref _solicitudesCount, value); }
        }
        public bool NoConexion
        {
            get { return _noConexion; }
            set { SetProperty(ref _noConexion, value); }
        }
        public bool ShowBadRequest
        {
            get { return _showBadRequest; }
            set { SetProperty(ref _showBadRequest, value); }
        }
        public bool ShowItems
        {
            get { return _showItems; }
            set { SetProperty(ref _showItems, value); }
        }
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        public bool NoContent
        {
            get { return _noContent; }
            set { SetProperty(ref _noContent, value); }
        }
        /// <summary>
        /// Read by ItemSelected, SendEmail and CancelQr. A null value makes ItemSelected do
        /// nothing.
        /// </summary>
        public EventPreRegistroModel SelectedGuest { get; set; }
        public List<EventPreRegistroModel> EventPreRegistroList
        {
            get { return _eventPreRegistroList; }
            set { SetProperty(ref _eventPreRegistroList, value); }
        }
        public EventModel Event { get; set; }
        #endregion
        #region Commands
        public ICommand ReconectarCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        #endregion
        #region Services
        public INavigation Navigation
        {
            get;
            set;
        }
        public IDialogService Dialog
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        public EventGuestsPageViewModel(INavigation navigation, IDialogService dialog, EventModel @event) : base(false)
        {
            Navigation = navigation;
            Dialog = dialog;
            Event = @event;
            IsLoading = false;
            NoContent = false;
            ShowItems = false;
            NoConexion = false;
            ShowBadRequest = false;
            CloseCommand = new Command(() =>
            {
                Close();
            });
            ItemSelectedCommand = new Command(() =>
            {
                ItemSelected();
            });
            ReconectarCommand = new Command(() =>
            {
                Reconectar();
            });
            // This instance is the subscriber, so each view model created reloads on every
            // "LoadSolicitudes" message sent with an EventPreRegistroModel sender and a string
            // argument.
            MessagingCenter.Subscribe<EventPreRegistroModel, string>(this, "LoadSolicitudes", (sender, arg) =>
            {
                LoadData();
            });
            LoadData();
        }
        #endregion

        #region Functions
        public void Reconectar()
        {
            LoadData();
        }
        /// <summary>
        /// Clears every state flag before the request so only this result is shown. A 200 fills the
        /// list and the count, and a 401 goes to the token check with LoadData as the retry. A 204
        /// shows the empty view with a count of 0, a status of 0 is treated as offline, and any
        /// other status as a bad request.
        /// </summary>
        public async void LoadData()
        {
            IsLoading = true;
            NoContent = false;
            ShowItems = false;
            NoConexion = false;
            ShowBadRequest = false;
            HttpHelper<List<EventPreRegistroModel>> service = new HttpHelper<List<EventPreRegistroModel>>();
            List<EventPreRegistroModel> guests = await service.GetRestServiceDataAsync("Evento/Invitados/" + Event.Id);
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                foreach (EventPreRegistroModel item in guests)
                {
                    item.Dialog = Dialog;
                    // Compared against the clock at load time, so a guest keeps this value until
                    // the next reload. An event that ended yesterday gives false.
                    item.IsOnDate = Event.FechaFin > DateTime.Now;
                }
                EventPreRegistroList = guests;
                SolicitudesCount = EventPreRegistroList.Count;
                ShowItems = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                App.Logout.CheckToken(LoadData, ErrorTokenList);
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                NoContent = true;
                SolicitudesCount = 0;
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                NoConexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }
            IsLoading = false;
        }
        /// <summary>
        /// Token-check failure for the list. State 1 shows the offline view, state 2 the error
        /// view, and other values change nothing. The action methods use ErrorToken instead, which
        /// reports through dialogs.
        /// </summary>
        public void ErrorTokenList(int state)
        {
            switch (state)
            {
                case 1:
                    NoConexion = true;
                    break;
                case 2:
                    ShowBadRequest = true;
                    break;
            }
        }
        /// <summary>
        /// Any action-sheet result other than the two options, such as cancel, broadcasts
        /// "UnSelectListGuest". The end date is checked again here against the current time instead
        /// of using the IsOnDate flag set at load.
        /// </summary>
        public async void ItemSelected()
        {
            if (SelectedGuest != null)
            {
                string action = await Dialog.ShowActionSheet( 
                    SelectedGuest.NombreVisita, AppResources.Cancel, null, 
                    AppResources.SendQrAgain, AppResources.CancelInvitation);
                if (action == AppResources.SendQrAgain)
                {
                    if (Event.FechaFin > DateTime.Now)
                    {
                        SendEmail();
                    }
                    else
                    {
                        await Dialog.ShowMessage(AppResources.EventFinished, AppResources.MessageDialogTitle);
                        MessagingCenter.Send(this, "UnSelectListGuest", "");
                    }
                }
                else if (action == AppResources.CancelInvitation)
                {
                    if (Event.FechaFin > DateTime.Now)
                    {
                        CancelQr();
                    }
                    else
                    {
                        await Dialog.ShowMessage(AppResources.EventFinished, AppResources.MessageDialogTitle);
                        MessagingCenter.Send(this, "UnSelectListGuest", "");
                    }
                }
                else
                {
                    MessagingCenter.Send(this, "UnSelectListGuest", "");
                }
            }
        }
        private async void SendEmail()
        {
            IsLoading = true;
            HttpHelper<PreregistroModel> service = new HttpHelper<PreregistroModel>();
            // Only the guest's Id and EventoId are sent. The server reports failures inside a 200
            // response through Error.ErrorCode, whose message is shown as is.
            PreregistroModel response = await service.PostServiceDataAsync("Evento/ReenviarQr", new PreregistroModel() { Id = SelectedGuest.Id, EventoId = SelectedGuest.EventoId });
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                if (response.Error.ErrorCode != 0)
                {
                    await Dialog.ShowMessage(response.Error.Message, AppResources.MessageDialogTitle);
                }
                else
                {
                    await Dialog.ShowMessage(AppResources.EmailSent, AppResources.MessageDialogTitle);
                }
                // The selection is released after either outcome of a 200, but not on a 401 or any
                // other status.
                MessagingCenter.Send(this, "UnSelectListGuest", "");
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                App.Logout.CheckToken(SendEmail, ErrorToken);
            }
            else
            {
                await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
            }
            IsLoading = false;
        }
        private async void CancelQr()
        {
            IsLoading = true;
            HttpHelper<PreregistroModel> service = new HttpHelper<PreregistroModel>();
            PreregistroModel response = await service.PostServiceDataAsync("Evento/CancelarQr", new PreregistroModel() { Id = SelectedGuest.Id, EventoId = SelectedGuest.EventoId });
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // A successful cancellation refreshes the whole list from the server instead of
                // removing the guest locally, so the count and views follow the server.
                LoadData();
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The retry is CancelQr itself, which reads SelectedGuest again when it runs.
                App.Logout.CheckToken(CancelQr, ErrorToken);
            }
            else
            {
                await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
            }
            IsLoading = false;
        }
        /// <summary>
        /// Failure callback for the action retries. State 1 reports no connection, state 2 an
        /// unexpected error, and other values show nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                    break;
                case 2:
                    await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                    break;
            }
        }
        /// <summary>
        /// Pops a modal page, so this page must have been pushed modally.
        /// </summary>
        public async void Close()
        {
            await Navigation.PopModalAsync();
        }
        #endregion
    }
}
