/*
 * Asks the server for a test notification through "Notificaciones/NotificacionPrueba" and turns
 * the returned ErrorModel.ErrorCode into a dialog. Code 1 means sent, 2 means sending failed, and
 * 3 means the phone's notification permission is off; any other code shows nothing.
 */
using BridaLix.Models;
using BridaLix.Services;
using System.Net;
using System.Windows.Input;
using Xamarin.Forms;
namespace BridaLix
{
    public class NotificationTestPageViewModel : ObservableObject
    {
        #region Fields
        private bool _isLoading;
        #endregion
        #region Common Var
        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }
        #endregion
        #region Commands
        public ICommand SendNotificationTestCommand { get; set; }
        #endregion
        #region Services
        public IDialogService Dialog
        {
            get;
            set;
        }
        #endregion
        #region Constructor
        public NotificationTestPageViewModel(IDialogService dialog) : base(false)
        {
            Dialog = dialog;
            SendNotificationTestCommand = new Command(() =>
            {
                SendNotificationTest();
            });
        }
        #endregion
        #region Functions
        public async void SendNotificationTest()
        {
            // IsLoading stays set until the response and any dialog it triggers have finished.
            IsLoading = true;
            HttpHelper<ErrorModel> service = new HttpHelper<ErrorModel>();
            ErrorModel info = await service.GetRestServiceDataAsync("Notificaciones/NotificacionPrueba");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                switch (info.ErrorCode)
                {
                    case 1:
                        await Dialog.ShowMessage("Notificación enviada", "Aviso");
                        break;
                    case 2:
                        await Dialog.ShowMessage("Error enviando Notificación", "Aviso");
                        break;
                    case 3:
                        await Dialog.ShowMessage("Por favor revise que el permiso de notificaciones este activado en las configuraciones de su telefono para la aplicacion Bridalix", "Aviso");
                        break;
                }
            }
            else if(service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // The token check either reruns this whole method or, on failure, calls
                // ErrorToken.
                App.Logout.CheckToken(SendNotificationTest, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                // A status of 0 is treated as no connection.
                await Dialog.ShowMessage("Por favor revise su conexión a Internet e inténtelo de nuevo", "Aviso");
            }
            else
            {
                await Dialog.ShowMessage("Ocurrió un error inesperado por favor inténtelo más tarde", "Error");
            }
            IsLoading = false;
        }
        /// <summary>
        /// State 1 reports a connection problem and state 2 an unexpected error; other values show
        /// nothing. IsLoading is cleared here too, after any dialog.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage("Por favor revise su conexión a Internet e inténtelo de nuevo", "Aviso");
                    break;
                case 2:
                    await Dialog.ShowMessage("Ocurrió un error inesperado por favor inténtelo más tarde", "Error");
                    break;
            }
            IsLoading = false;
        }
        #endregion
    }
}
