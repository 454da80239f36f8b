/*
 * Lets the guard pick a resident from a server list, filtered locally by name or address. Choosing
 * a resident whose family allows visit registration sends it on the `SetResident` message and
 * closes the modal. Otherwise a confirm dialog offers a call, which `Call` handles after checking
 * microphone permission. Closing that dialog sends `UnSelectItem` so the view can clear its
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using System.Windows.Input;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;

namespace BridaLix
{
    public class SerachFamilyPageViewModel : ObservableObject
    {
        #region Definición de variables
        /// <summary>
        /// Holds the full server result. `ResidentList` is the bound view of it, either full or
        /// filtered.
        /// </summary>
        private List<ResidentModel> _residentTempList;
        private List<ResidentModel> _residentList;
        private ResidentModel _selectedResident;
        private bool _noconexion;
        private bool _showBadState;
        private bool _showEmptyState;
        private bool _isLoading;
        private bool _ShowItems;
        private bool _allowSearch;
        #endregion

        #region Definición de propiedades
        public bool AllowSearch
        {
            get { return _allowSearch; }
            set { SetProperty(ref _allowSearch, value); }
        }

        public bool ShowEmptyState
        {
            get { return _showEmptyState; }
            set { SetProperty(ref _showEmptyState, value); }
        }

        public bool ShowBadState
        {
            get { return _showBadState; }
            set { SetProperty(ref _showBadState, value); }
        }

        public bool Noconexion
        {
            get { return _noconexion; }
            set { SetProperty(ref _noconexion, value); }
        }

        public bool ShowItems
        {
            get { return _ShowItems; }
            set { SetProperty(ref _ShowItems, value); }
        }

        public Boolean IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public string SearchText { get; set; }
        public List<ResidentModel> ResidentList
        {
            get { return _residentList; }
            set { SetProperty(ref _residentList, value); }
        }

        public ResidentModel SelectedResident
        {
            get { return _selectedResident; }
            set { SetProperty(ref _selectedResident, value); }
        }

        public Xamarin.Forms.Command TextChangeCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public IConfigService _ConfigService { get; set; }
        public IDialogService Dialog { get; set; }
        public ICommand BackCommand { get; set; }
        public INavigation Navigation { get; set; }
        #endregion
        public SerachFamilyPageViewModel(IConfigService configService, INavigation navigation, IDialogService dialog) : base(false)
        {
            _ConfigService = configService;
            Navigation = navigation;
            Dialog = dialog;
            SearchText = "";
            AllowSearch = false;

            TextChangeCommand = new Xamarin.Forms.Command(() =>
            {
                SearchFamily();
            });

            ItemSelectedCommand = new Command(() =>
            {
                ItemSelected();
            });

            BackCommand = new Command(() =>
            {
                Back();
            });

            LoadData();
        }

        /// <summary>
        /// All state flags are reset before the request. On OK, the first resident of the returned
        /// list is preselected.
        /// </summary>
        public async void LoadData()
        {
            ShowItems = false;
            IsLoading = true;
            AllowSearch = false;
            Noconexion = false;
            ShowEmptyState = false;
            ShowBadState = false;
            HttpHelper<List<ResidentModel>> service = new HttpHelper<List<ResidentModel>>();
            _residentTempList = await service.GetRestServiceDataAsync("NotificacionesGuardia/Residentes");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                ShowItems = true;
                AllowSearch = true;
                ResidentList = _residentTempList;
                SelectedResident = ResidentList[0];
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // `LoadData` is passed as the callback to rerun after the token check.
                // `ErrorToken` maps a failed check to the no-connection or empty state.
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowEmptyState = true;
            }
            else if ((Int32)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                ShowBadState = true;
            }

            IsLoading = false;
        }

        /// <summary>
        /// State 1 shows the no-connection state and 2 the empty state. Other values are ignored.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    Noconexion = true;
                    break;

                case 2:
                    ShowEmptyState = true;
                    break;
            }
        }

        /// <summary>
        /// Empty or null search text restores the master list in its server order. Filtered results
        /// are a new ordered list, so the master list is never reordered.
        /// </summary>
        public void SearchFamily()
        {
            if (_residentTempList != null && _residentTempList.Count > 0)
            {
                if (SearchText != "" && SearchText != null)
                {
                    // A missing name or address is treated as empty. Results
                    // are ordered by address.
                    IEnumerable<ResidentModel> result = _residentTempList.Where(resident => (resident.Name ?? "").ToLower().Contains(SearchText.ToLower()) || (resident.Address ?? "").ToLower().Contains(SearchText.ToLower()));
                    ResidentList = result.OrderBy(a => a.Address).ToList();

                }
                else
                {
                    ResidentList = _residentTempList;
                }
            }
        }
        /// <summary>
        /// The payload is the `ResidentModel` object itself. The modal is popped only after the
        /// message is sent.
        /// </summary>
        public async void ItemSelected()
        {
            if (SelectedResident != null)
            {
                if(SelectedResident.FamilyVisitEnabled)
                {
                    MessagingCenter.Send(this, "SetResident", SelectedResident);
                    await Navigation.PopModalAsync();
                }
                else
                {
                        // The dialog calls `Call` with true for the close button. `Call` treats
                        // any other value as a request to call.
                        await Dialog.ShowMessageConfirm("Esta familia a desactivado el registro de visitas en caseta", "Aviso", "Cerrar", "Llamar", Call);
                    
                }
            }
        }

        /// <summary>
        /// A call needs a registered number and microphone permission. When permission is missing,
        /// a rationale message may appear before the request. A granted permission opens the voice
        /// call page with the resident's name, family, user and client ids. An `Unknown` result
        /// ends silently, and any other refusal shows a denial message.
        /// </summary>
        public async void Call(Boolean close)
        {
            if (!close)
            {
                if (SelectedResident != null)
                {
                    if (SelectedResident.IsNumberRegistered)
                    {
                        var status = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();
                        if (status != PermissionStatus.Granted)
                        {
                            if ( await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(global::Plugin.Permissions.Abstractions.Permission.Microphone))
                            {
                                await Dialog.ShowMessage("Es necesario el permiso del micrófono para poder realizar llamadas", "Aviso");
                            }
                            status = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
                        }
                        if (status == PermissionStatus.Granted)
                        {
                            await Navigation.PushModalAsync(new CallVoicePage(new UserCall() { Alias = SelectedResident.Name, Id = SelectedResident.FamilyId, UserId = SelectedResident.UserID, ClienteId = SelectedResident.ClienteId }));
                        }
                        else if (status != PermissionStatus.Unknown)
                        {
                            await Dialog.ShowMessage("El permiso del micrófono fue denegado", "Aviso");
                        }

                    }
                    else
                    {
                        await Dialog.ShowMessage("Vecino sin número registrado", "Aviso");
                    }
                }
            }
            else
            {
                MessagingCenter.Send(this, "UnSelectItem", "");
            }
            
            
        }

        /// <summary>
        /// Closes this modal without sending any resident.
        /// </summary>
        public async void Back()
        {
            await Navigation.PopModalAsync();
        }
    }
}
