/*
 * Loads the general notification settings for display and sends the edited list back to the
 * server. Flags for items, loading indicator, empty, bad and no-connection states are reset and
 * then set from the HTTP status. The same list the view edits is posted whole by SendConfig.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class ConfigGeneralNotificationViewModel:ObservableObject
    {
        /// <summary>
        /// SetProperty gets the property name passed explicitly in every setter of this class.
        /// </summary>
        List<GeneralNotificationModel> _generalNotificationList;
        public List<GeneralNotificationModel> GeneralNotificationList
        {
            get => _generalNotificationList;
            set
            {
                SetProperty(ref _generalNotificationList, value, nameof(GeneralNotificationList));
            }
        }

        bool _showItems;
        public bool ShowItems
        {
            get
            {
                return _showItems;
            }
            set
            {
                SetProperty(ref _showItems, value, nameof(ShowItems));
            }
        }

        /// <summary>
        /// Set to true in the constructor and not changed anywhere else in this class.
        /// </summary>
        bool _enabledButton;
        public bool EnabledButton
        {
            get
            {
                return _enabledButton;
            }
            set
            {
                SetProperty(ref _enabledButton, value, nameof(EnabledButton));
            }
        }

        bool _indicator;
        public bool Indicator
        {
            get
            {
                return _indicator;
            }
            set
            {
                SetProperty(ref _indicator, value, nameof(Indicator));
            }
        }

        bool _noconexion;
        public bool Noconexion
        {
            get
            {
                return _noconexion;
            }
            set
            {
                SetProperty(ref _noconexion, value, nameof(Noconexion));
            }
        }

        bool _showEmptyState;
        public bool ShowEmptyState
        {
            get
            {
                return _showEmptyState;
            }
            set
            {
                SetProperty(ref _showEmptyState, value, nameof(ShowEmptyState));
            }
        }
        bool _showBadState;
        public bool ShowBadState
        {
            get
            {
                return _showBadState;
            }
            set
            {
                SetProperty(ref _showBadState, value, nameof(ShowBadState));
            }
        }

        public ICommand SendConfigCommand { get; set; }
        public IDialogService Dialog { get; set; }


        /// <summary>
        /// The load starts inside the constructor, so data is requested as soon as the view model
        /// is built.
        /// </summary>
        public ConfigGeneralNotificationViewModel(IDialogService dialog)
        {
            Dialog = dialog;
            EnabledButton = true;


            SendConfigCommand = new Command(() =>
            {
                SendConfig();
            });
            LoadData();
        }
        /// <summary>
        /// Every state flag is cleared before the request, so a reload hides the states left by the
        /// previous result. Indicator is turned off at the end on every branch.
        /// </summary>
        public async void LoadData()
        {
            ShowBadState = false;
            ShowEmptyState = false;
            Noconexion = false;
            Indicator = true;
            ShowItems = false;

            var service = new HttpHelper<List<GeneralNotificationModel>>();

            var result = await service.GetRestServiceDataAsync("NotificacionesGenerales");

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                ShowItems = true;
                GeneralNotificationList = result;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // On a 401, LoadData and ErrorToken are handed to App.Logout.CheckToken as
                // callbacks.
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowEmptyState = true;
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                ShowBadState = true;
            }

            Indicator = false;
        }

        /// <summary>
        /// Posts the whole current list, including any edits the view made. Success and most
        /// failures are reported with a dialog rather than a state flag.
        /// </summary>
        public async void SendConfig()
        {
            // Items are kept visible while saving so that the edits remain on screen.
            ShowItems = true;
            Noconexion = false;
            Indicator = true;

            var service = new HttpHelper<List<GeneralNotificationModel>>();

            await service.PostServiceDataNoReturnAsync("NotificacionesGenerales/Editar",GeneralNotificationList);

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                await Dialog.ShowMessage("Configuraciones guardadas correctamente", "Aviso");
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // After a 401 the retry sends the edited data again.
                App.Logout.CheckToken(SendConfig, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                // Only a lost connection hides the items, and it swaps them for the no-connection
                // view.
                ShowItems = false;
                Noconexion = true;
            }
            else
            {
                await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
            }

            Indicator = false;
        }

        /// <summary>
        /// Maps 1 to no connection and 2 to the bad state. Any other value changes nothing.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    Noconexion = true;
                    break;
                case 2:
                    ShowBadState = true;
                    break;
            }
        }


    }
}
