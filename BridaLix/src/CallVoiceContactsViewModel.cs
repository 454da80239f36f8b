/*
 * Loads the resident list for voice calls, lets the user filter it by text, and opens a call page
 * for the chosen resident. LoadData fetches the residents into a private master list. It then
 * needs the general configuration, taken from the user status or fetched by LoadGenralConfigsIOs,
 * before it publishes that list. The boolean flags (loading, items, empty, bad, no connection,
 * search allowed) are reset at the start of each load, and one is set from the HTTP status.
 * SearchFamily and ItemSelected work only on what a load has already placed in the lists and
 * SelectedResident.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Input;
using BridaLix.Data;
using BridaLix.Models;
using BridaLix.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace BridaLix
{
    public class CallVoiceContactsViewModel : ObservableObject
    {
        /// <summary>
        /// Holds the full list from the last successful load, while ResidentList holds what is
        /// shown. Because SearchFamily filters from this field, clearing the search brings back
        /// residents that an earlier filter hid.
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

        public bool AllowSearch
        {
            get => _allowSearch;
            set => SetProperty(ref _allowSearch, value);
        }

        public bool ShowEmptyState
        {
            get => _showEmptyState;
            set => SetProperty(ref _showEmptyState, value);
        }

        public bool ShowBadState
        {
            get => _showBadState;
            set => SetProperty(ref _showBadState, value);
        }

        public bool Noconexion
        {
            get => _noconexion;
            set => SetProperty(ref _noconexion, value);
        }

        public bool ShowItems
        {
            get => _ShowItems;
            set => SetProperty(ref _ShowItems, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        /// <summary>
        /// Plain property with no change notification. Filtering happens only when
        /// TextChangeCommand runs, and it reads whatever text is stored at that moment.
        /// </summary>
        public string SearchText { get; set; }

        public List<ResidentModel> ResidentList
        {
            get => _residentList;
            set => SetProperty(ref _residentList, value);
        }

        public ResidentModel SelectedResident
        {
            get => _selectedResident;
            set => SetProperty(ref _selectedResident, value);
        }

        public Command TextChangeCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public IDialogService _DialogService { get; set; }
        public IConfigService _ConfigService { get; set; }
        public INavigation Navigation { get; set; }

        /// <summary>
        /// The first load starts inside the constructor, so fetching begins as soon as the view
        /// model exists. ReconectarCommand and Reconectar both only call LoadData again.
        /// </summary>
        public CallVoiceContactsViewModel(IDialogService dialogService, IConfigService configService, INavigation navigation)
        {
            _DialogService = dialogService;
            _ConfigService = configService;
            Navigation = navigation;
            SearchText = "";
            AllowSearch = false;

            TextChangeCommand = new Command(() =>
            {
                SearchFamily();
            });

            ItemSelectedCommand = new Command(() =>
            {
                ItemSelected();
            });

            ReconectarCommand = new Command(() =>
            {
                LoadData();
            });

            LoadData();
        }

        public void Reconectar()
        {
            LoadData();
        }


        /// <summary>
        /// Async void, so callers cannot await it or see its exceptions. Every state flag is
        /// cleared first, so after the response only the flag chosen for that status is visible.
        /// </summary>
        public async void LoadData()
        {
            Noconexion = false;
            ShowItems = false;
            IsLoading = true;
            ShowEmptyState = false;
            ShowBadState = false;
            AllowSearch = false;

            var service = new HttpHelper<List<ResidentModel>>();

            _residentTempList = await service.GetRestServiceDataAsync("NotificacionesGuardia/Residentes");

            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                var userStatus = _ConfigService.GetUserStatus();

                // The list is published here only when the general configuration is already in the
                // user status; otherwise the configuration is fetched first.
                if (userStatus.configsGenerales != null)
                {
                    // When this setting is on, every resident is marked Habilitado. When it is
                    // off, each keeps the value the server sent.
                    if (userStatus.configsGenerales.AbrirVisitasDeResidentesConAdeudo)
                    {
                        foreach (var resident in _residentTempList)
                        {
                            resident.Habilitado = true;
                        }
                    }
                    ResidentList = _residentTempList;
                    SelectedResident = ResidentList[0];
                    ShowItems = true;
                    AllowSearch = true;
                }
                else
                {
                    // In this branch LoadGenralConfigsIOs applies the setting and publishes the
                    // list itself.
                    LoadGenralConfigsIOs();
                }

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

            IsLoading = false;

        }

        /// <summary>
        /// Maps 1 to the no-connection view and 2 to the bad state. Any other value changes
        /// nothing.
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

        /// <summary>
        /// Does nothing until a load has filled the master list. Matching is case-insensitive and
        /// looks at both name and address; for example "ca" matches a resident whose address is
        /// "Calle 5".
        /// </summary>
        public void SearchFamily()
        {
            if (_residentTempList != null && _residentTempList.Count > 0)
            {
                if (SearchText != "" && SearchText != null)
                {
                    // A missing name or address is treated as empty.
                    var temp = _residentTempList.Where(resident => (resident.Name ?? "").ToLower().Contains(SearchText.ToLower()) || (resident.Address ?? "").ToLower().Contains(SearchText.ToLower()));

                    // Only filtered results are sorted by address. Empty or null text restores the
                    // full list in server order.
                    ResidentList = temp.OrderBy(a => a.Address).ToList();

                }
                else
                {
                    ResidentList = _residentTempList;
                }
            }

        }

        /// <summary>
        /// Works only for a selected resident with a registered number; otherwise a notice is
        /// shown. The microphone permission is checked first, and it is requested only when it is
        /// not already granted.
        /// </summary>
        public async void ItemSelected()
        {
            if (SelectedResident != null)
            {
                if (SelectedResident.IsNumberRegistered)
                {
                    var status = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();
                    if (status != PermissionStatus.Granted)
                    {
                        // The explanation is shown before the request only when the platform
                        // reports that a rationale should be shown.
                        if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Microphone))
                        {
                            await _DialogService.ShowMessage("Es necesario el permiso del micrófono para poder realizar llamadas", "Aviso");
                        }
                        status = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();

                    }

                    // A granted permission opens the call page as a modal. An Unknown status ends
                    // silently, and any other status shows the denial notice.
                    if (status == PermissionStatus.Granted)
                    {
                        // The callee is passed as a UserCall built from the resident's Name,
                        // FamilyId and UserID.
                        await Navigation.PushModalAsync(new CallVoicePage(new UserCall { Alias = SelectedResident.Name, Id = SelectedResident.FamilyId, UserId = SelectedResident.UserID }));
                    }
                    else if (status != PermissionStatus.Unknown)
                    {
                        await _DialogService.ShowMessage("El permiso del micrófono fue denegado", "Aviso");
                    }
                }
                else
                {
                    await _DialogService.ShowMessage("Vecino sin número registrado", "Aviso");
                }
            }
        }

        /// <summary>
        /// Fetches the general configuration when the user status has none, then applies it to the
        /// master list exactly as LoadData does.
        /// </summary>
        public async void LoadGenralConfigsIOs()
        {
            ShowItems = false;
            IsLoading = true;

            var ServiceConfigs = new HttpHelper<ConfigsGeneralesModel>();

            _ConfigService.GetConection();

            var resultConfigs = await ServiceConfigs.GetRestServiceDataAsync("ConfigsGenerales");

            if (ServiceConfigs.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // The fetched configuration is stored on App.LoginUserStatus.
                App.LoginUserStatus.configsGenerales = resultConfigs;
                if (resultConfigs.AbrirVisitasDeResidentesConAdeudo)
                {
                    foreach (var resident in _residentTempList)
                    {
                        resident.Habilitado = true;
                    }
                }

                ResidentList = _residentTempList;
                SelectedResident = ResidentList[0];
                ShowItems = true;

                // The connection state is set to true on both success and failure.
                _ConfigService.SetConectionState(true);
            }
            else
            {
                ShowItems = false;
                Noconexion = false;
                ShowEmptyState = false;
                ShowBadState = true;
                _ConfigService.SetConectionState(true);

            }

            IsLoading = false;
        }

    }
}
