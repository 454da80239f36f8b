/*
 * Loads one emergency alert record by id from the server and exposes view states for loading,
 * items shown, no content and no connection. The constructor and the reconnect command both run
 * LoadData, which resets the flags, fetches the alert and sets the flag matching the HTTP status.
 * An unauthorized reply hands control to the shared token check, given LoadData as the retry and
 * ErrorToken for failures. Other unexpected statuses show an error dialog and close the modal.
 */
using BridaLix.Models;
using BridaLix.Services;
using System;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class NotificationsItemPanicPageViewModel : ObservableObject
    {
        #region Fields
        private EmergencyRegisterModel _emergencyInfo;
        private bool _showItems;
        private bool _noConexion;
        private bool _isLoading;
        private bool _noContent;
        /// <summary>
        /// Alert id passed to the constructor and reused on every reload.
        /// </summary>
        long _idPanic;
        #endregion

        #region Properties
        public bool ShowItems
        {
            get { return _showItems; }
            set { SetProperty(ref _showItems, value); }
        }

        public bool NoConexion
        {
            get { return _noConexion; }
            set { SetProperty(ref _noConexion, value); }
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

        public EmergencyRegisterModel EmergencyInfo
        {
            get { return _emergencyInfo; }
            set { SetProperty(ref _emergencyInfo, value); }
        }

        public ICommand ReconectarCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }
        #endregion

        #region Constructor
        public NotificationsItemPanicPageViewModel(long id, INavigation navigation, IDialogService dialog)
            : base(false)
        {
            Navigation = navigation;
            Dialog = dialog;

            _idPanic = id;

            CloseCommand = new Command(() => Close());
            ReconectarCommand = new Command(() => Reconectar());

            // Start in the loading state; LoadData sets the same values again when it runs.
            NoConexion = false;
            IsLoading = true;
            NoContent = false;
            ShowItems = false;

            LoadData();
        }
        #endregion

        #region Methods
        public void Reconectar()
        {
            LoadData();
        }
        public async void LoadData()
        {
            // Every flag is reset first so a retry after a lost connection returns to the loading
            // state instead of keeping the old message.
            NoConexion = false;
            IsLoading = true;
            NoContent = false;
            ShowItems = false;

            HttpHelper<EmergencyRegisterModel> service = new HttpHelper<EmergencyRegisterModel>();
            var response = await service.GetRestServiceDataAsync($"botonEmergencia/Alerta/{_idPanic}");

            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                if (response != null)
                {
                    // The color is fixed to this red on each successful load, overriding whatever
                    // the server returned.
                    response.Color = "#DE3B2E";
                    EmergencyInfo = response;
                }

                // Set on any 200 reply, even when the body is null and EmergencyInfo keeps its
                // earlier value.
                ShowItems = true;
            }
            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                App.Logout.CheckToken(() => LoadData(), (state) => ErrorToken(state));
            }
            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.NoContent)
            {
                NoContent = true;
            }
            else if(service.StatusServer.StatusCode==0)
            {
                // A status of 0 is treated as a lost connection, which the view can retry through
                // ReconectarCommand.
                NoConexion = true;
            }
            else
            {
                await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Error");
                await Navigation.PopModalAsync();
            }

            // Runs on every path, including after the error dialog has closed the page.
            IsLoading = false;
        }
        /// <summary>
        /// State 1 shows the no-connection view and state 2 shows the error and closes the modal;
        /// any other value leaves the flags unchanged.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    NoConexion = true;
                    break;
                case 2:
                    await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Error");
                    await Navigation.PopModalAsync();
                    break;
            }
        }
        public async void Close()
        {
            await Navigation.PopModalAsync(true);
        }
        #endregion
    }
}
