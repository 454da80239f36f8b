/*
 * Drives a page that lists general notices for the current device and sends the one the user
 * picks. The constructor wires the two commands and starts LoadData. LoadData makes sure
 * App.DeviceLoginCode holds a code, fetches the notices for that code, and turns the HTTP status
 * into at most one visible state flag. ItemSelected rebuilds the list so that only the notice
 * matching SelectedItem is checked. SendMessage posts that notice's Id and uses EnabledButton as a
 * guard, so one send runs at a time.
 */
using System.Collections.ObjectModel;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class GeneralNotificationPageViewModel : ObservableObject
    {
        //Propiedades de Visibilidad de Elementos
        public bool ShowItems { get => _showItems; set => SetProperty(ref _showItems, value); }
        public bool ShowBadState { get => _showBadState; set => SetProperty(ref _showBadState, value); }
        public bool ShowEmptyState { get => _showEmptyState; set => SetProperty(ref _showEmptyState, value); }
        /// <summary>
        /// Noconexion is set when a request comes back with status code 0, which this class reads
        /// as no response at all, and also by ErrorToken state 1.
        /// </summary>
        public bool Noconexion { get => _noconexion; set => SetProperty(ref _noconexion, value); }
        public bool Indicator { get => _indicator; set => SetProperty(ref _indicator, value); }
        public bool EnabledButton { get => _enabledButton; set => SetProperty(ref _enabledButton, value); }

        //Propiedades
        public ObservableCollection<GeneralNotificationModel> GeneralNotificationList { get => _generalNotificationList; set { SetProperty(ref _generalNotificationList, value); } }
        /// <summary>
        /// ItemSelected reads the Id of SelectedItem to decide which row gets checked, and
        /// SendMessage sends that Id, so it must be non-null before a send.
        /// </summary>
        public GeneralNotificationModel SelectedItem { get => _selectedItem; set { SetProperty(ref _selectedItem, value); } }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand SendMessageCommand { get; set; }
        public IDialogService Dialog { get; set; }
        public INavigation Navigation { get; set; }

        //Variables
        ObservableCollection<GeneralNotificationModel> _generalNotificationList;
        GeneralNotificationModel _selectedItem;
        /// <summary>
        /// Holds the last response from LoadData; only its GeneralNotifications collection reaches
        /// the view, after every notice in it has been unchecked.
        /// </summary>
        GuardGeneralNotifications _guardGeneralNotifications;
        public GeneralNotificationPageViewModel(INavigation navigation, IDialogService dialog)
        {
            Dialog = dialog;
            Navigation = navigation;
            // The send button starts enabled; SendMessage disables it for the length of each
            // request.
            EnabledButton = true;
            ItemSelectedCommand = new Command(() => { ItemSelected(); });
            SendMessageCommand = new Command(() => { SendMessage(); });
            // Starting with no selection means a first tap on send asks the user to pick a notice
            // instead of sending anything.
            SelectedItem = null;
            // LoadData is async void and not awaited, so the constructor returns before the
            // notices arrive; the view picks them up through property change notifications.
            LoadData();
        }

        /// <summary>
        /// Metodo que sirve para cargar los datos de la notificacion general
        /// que estaran guardados en 
        /// <see cref="GeneralNotificationList"/>
        /// </summary>
        public async void LoadData()
        {
            // All state flags are cleared first, so a rerun after CheckToken starts from a blank
            // page with only the spinner showing.
            ShowBadState = false;
            ShowEmptyState = false;
            Noconexion = false;
            Indicator = true;
            ShowItems = false;

            // The request path needs a device code: an existing DeviceLoginCode with a null or
            // empty code gets a new one, and a missing DeviceLoginCode is created.
            if(App.DeviceLoginCode != null)
            {
                if(App.DeviceLoginCode.deviceCode == string.Empty || App.DeviceLoginCode.deviceCode == null || App.DeviceLoginCode.deviceCode == "")
                {
                    App.DeviceLoginCode.GenerarNuevoCode();
                }
            }
            else
            {
                App.DeviceLoginCode = new Helpers.DeviceCode();
            }

            HttpHelper<GuardGeneralNotifications> service = new HttpHelper<GuardGeneralNotifications>();
            _guardGeneralNotifications = await service.GetRestServiceDataAsync("NotificacionesGuardia/AvisosGenerales/" + App.DeviceLoginCode.deviceCode);

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // A 200 response can still reject the device: when deviceLoginCodeCorrecto is
                // false the user is logged out instead of being shown the list.
                if(_guardGeneralNotifications.DeviceState.deviceLoginCodeCorrecto)
                {
                    ShowItems = true;
                    foreach(GeneralNotificationModel g in _guardGeneralNotifications.GeneralNotifications)
                    {
                        // Each notice starts unchecked, so no row looks selected until
                        // ItemSelected marks one.
                        g.UnCheck();
                    }
                    GeneralNotificationList = _guardGeneralNotifications.GeneralNotifications;
                }
                else
                {
                    App.Logout
                        .LogOut(Navigation, new LogActivityModel
                        {
                            Actividad = "Activity: Error logOut, AplicationPage: RondasListPage, Method: LoadData, ApiController: Rondas, ApiAction: Historial"
                        });
                }
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // On 401 CheckToken gets two callbacks: the first reruns LoadData, the second
                // forwards an error state to ErrorToken.
                App.Logout.CheckToken(() => { LoadData(); }, (state) => { ErrorToken(state); });
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowEmptyState = true;
            }
            else if((int)service.StatusServer.StatusCode == 0)
            {
                // A status code of 0 shows the no-connection state; any status not handled above
                // falls through to the error state.
                Noconexion = true;
            }
            else
            {
                ShowBadState = true;
            }

            Indicator = false;
        }

        /// <summary>
        /// Metodo de Callback que sirve para capturar error que surgen al validar
        /// el token.
        /// 
        /// <code>state = 1</code> es que no hay Internet<br></br>
        /// <code>state = 2</code> sucedio otro error inesperado<br></br>
        /// </summary>
        /// <param name="state"></param>
        public void ErrorToken(int state)
        {
            // Any state other than 1 or 2 leaves every flag as it is.
            switch(state)
            {
                case 1:
                    Noconexion = true;
                    break;
                case 2:
                    ShowBadState = true;
                    break;
            }
        }

        /// <summary>
        /// Metodo que se ejecuta cuando se cumple un cambio
        /// en <see cref="SelectedItem"/> con el cuya finalidad de desmarcar los 
        /// otros elementos para solo marcar el que esta escogido
        /// 
        /// Esta funcion se comunica con 
        /// <see cref="GeneralNotificationModel"/>
        /// </summary>
        public void ItemSelected()
        {
            if(SelectedItem != null)
            {
                GeneralNotificationModel _temp;
                // Each row is replaced by a fresh copy instead of being changed in place.
                // Assigning through the ObservableCollection indexer raises a Replace
                // notification, so the view redraws every row with its new check mark. The copy
                // carries only Id, Nombre, Asunto and Mensaje.
                for (int i = 0; i < GeneralNotificationList.Count; i++)
                {
                    _temp = GeneralNotificationList[i];

                    GeneralNotificationModel _newElement = new GeneralNotificationModel
                    { 
                        Id = _temp.Id, 
                        Nombre = _temp.Nombre,
                        Asunto = _temp.Asunto,
                        Mensaje = _temp.Mensaje
                    };

                    // Rows are matched by Id, so the row whose Id equals SelectedItem.Id is
                    // checked and every other row is unchecked; if several rows share that Id, all
                    // of them end up checked.
                    if (GeneralNotificationList[i].Id == SelectedItem.Id)
                    {
                        _newElement.check();
                        GeneralNotificationList[i] = _newElement;
                    }
                    else
                    {
                        _newElement.UnCheck();
                        GeneralNotificationList[i] = _newElement;
                    }
                }
            }
        }

        /// <summary>
        /// Metodo que sirve para mandar los mensajes a todos los dispositivos moviles
        /// de una empresa
        /// </summary>
        public async void SendMessage()
        {
            // EnabledButton doubles as a re-entry guard: a second tap while a send is in flight
            // does nothing, and every path below sets it back to true before leaving.
            if (EnabledButton)
            {
                Indicator = true;
                EnabledButton = false;

                HttpHelper<ErrorModel> service = new HttpHelper<ErrorModel>();
                // With nothing selected the user is told to pick a notice, and the spinner and
                // button are restored before the early return.
                if (SelectedItem == null)
                {
                    await Dialog.ShowMessage("Por favor seleccione un anuncio", "Aviso");
                    Indicator = false;
                    EnabledButton = true;
                    return;
                }

                ErrorModel error = await service.GetRestServiceDataAsync($"NotificacionesGuardia/EnviarAvisoGeneral/{SelectedItem.Id}", 30000);

                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // A 200 response carries an ErrorModel; only ErrorCode 1 counts as sent, and
                    // any other code shows the Message the server returned.
                    if(error.ErrorCode == 1)
                    {
                        //Hace un Refresh para cargar todos lo demas
                        MessagingCenter.Send(this, "LoadMessages", "");

                        await Dialog.ShowMessage("Mensaje enviado", "Aviso");
                    }
                    else
                    {
                        await Dialog.ShowMessage(error.Message, "Aviso");
                    }
                    
                }
                else if ((int)service.StatusServer.StatusCode == 0)
                {
                    // Status code 0 means no response arrived, so the user is asked to check the
                    // connection; every other status gets the generic error message.
                    await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
                }
                else
                {
                    await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
                }

                Indicator = false;
                EnabledButton = true;
            }
        }

        bool _enabledButton;
        bool _indicator;
        bool _noconexion;
        bool _showEmptyState;
        bool _showBadState;
        bool _showItems;
    }
}
