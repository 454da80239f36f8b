/*
 * Loads the guard's visit records and the list of access points from "RegistroVisita", and shows
 * them with loading, empty, offline and error flags. It also lets the user filter the records and
 * pick an access point. The constructor wires the commands and reads whether manual registration
 * is on from the stored user status, fetching general settings when that part is absent, then
 * starts LoadData. LoadData fills RegisterVisit, plus _registerTempVisit, which TextChange filters
 * against, and hands the access list to SetUpAccessData. SetUpAccessData restores the last chosen
 * access from local storage. The chosen access is broadcast through MessagingCenter as
 * "SetAccessModel" and is passed to PhotoRegisterDetailsPage when a record is tapped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows.Input;
using BridaLix.Data;
using BridaLix.Helpers;
using BridaLix.Models;
using BridaLix.Services;
using Newtonsoft.Json;
using Plugin.Media;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace BridaLix
{
    public class VisitGuardPageViewModel : ObservableObject
    {

        List<AccesosModel> _accessList;
        /// <summary>
        /// The access currently chosen, set by SetUpAccessData or TapChangeAccess and passed to the
        /// details page when a record is selected.
        /// </summary>
        AccesosModel AccessSelected;
        List<VisitModel> _visits;
        ObservableCollection<VisitModel> _registerVisit;
        /// <summary>
        /// Unfiltered records from the last load. TextChange builds filtered copies from it and
        /// restores it when the search is cleared.
        /// </summary>
        ObservableCollection<VisitModel> _registerTempVisit;
        ZXingScannerPage scanPage;
        private bool _isLoading;
        private bool _noconexion;
        private bool _showBadStateRegister;
        private bool _showEmptyStateRegister;
        private bool _ShowItems;


        private bool _showItemsProgram;
        private bool _showEmptyStateProgram;
        private bool _showBadStateProgram;
        private bool _isLoadingProgram;
        private int _accessHeight;
        private string _accessSelectedName;

        /// <summary>
        /// Mirrors _accessList by index; it is built only when there is more than one access and
        /// feeds the action sheet.
        /// </summary>
        string[] _accessNameList;

        private bool _isManualRegister;

        List<VisitModel> _photoRegisterVisit;
        private bool _showBadRequest;
        private bool _isPhotoRegister;
        private bool _isQrRegister;
        /// <summary>
        /// Copied into IsManualRegister only when a load returns a non-empty record list.
        /// </summary>
        bool _isManual;
        public bool IsPhotoRegister
        {
            get => _isPhotoRegister;
            set => SetProperty(ref _isPhotoRegister, value);
        }
        public bool IsQrRegister
        {
            get => _isQrRegister;
            set => SetProperty(ref _isQrRegister, value);
        }

        public bool IsManualRegister
        {
            get => _isManualRegister;
            set => SetProperty(ref _isManualRegister, value);
        }

        public string AccessSelectedName
        {
            get => _accessSelectedName;
            set => SetProperty(ref _accessSelectedName, value);
        }
        public int AccessHeight
        {
            get => _accessHeight;
            set => SetProperty(ref _accessHeight, value);
        }

        public bool IsLoadingProgram
        {
            get => _isLoadingProgram;
            set => SetProperty(ref _isLoadingProgram, value);
        }

        public bool ShowBadStateProgram
        {
            get => _showBadStateProgram;
            set => SetProperty(ref _showBadStateProgram, value);
        }

        public bool ShowEmptyStateProgram
        {
            get => _showEmptyStateProgram;
            set => SetProperty(ref _showEmptyStateProgram, value);
        }

        public bool ShowItemsProgram
        {
            get => _showItemsProgram;
            set => SetProperty(ref _showItemsProgram, value);
        }

        public bool ShowEmptyStateRegister
        {
            get => _showEmptyStateRegister;
            set => SetProperty(ref _showEmptyStateRegister, value);
        }

        public bool ShowBadStateRegister
        {
            get => _showBadStateRegister;
            set => SetProperty(ref _showBadStateRegister, value);
        }

        public bool ShowBadRequest
        {
            get => _showBadRequest;
            set => SetProperty(ref _showBadRequest, value);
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

        string _searchText;

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }


        public List<VisitModel> Visits
        {
            get => _visits;
            set => SetProperty(ref _visits, value);
        }



        public ObservableCollection<VisitModel> RegisterVisit
        {
            get => _registerVisit;
            set => SetProperty(ref _registerVisit, value);
        }
        public VisitModel SelectVisitItem { get; set; }

        public ICommand ReconectarCommand { get; set; }
        public ICommand TapChangeAccessCommand { get; set; }
        public INavigation Navigation { get; set; }

        public ICommand TextChangeCommand { get; set; }
        public ICommand VisitItemSelectedCommand { get; set; }

        public IConfigService _ConfigService { get; set; }

        public IDialogService Dialog { get; set; }


        public VisitGuardPageViewModel(INavigation navigation, IConfigService configService, IDialogService dialog)
        {

            Navigation = navigation;
            Dialog = dialog;
            _ConfigService = configService;

            LoginStatus local = _ConfigService.GetUserStatus();

            ReconectarCommand = new Command(() => Reconectar());
            TapChangeAccessCommand = new Command(() => TapChangeAccess());

            TextChangeCommand = new Command(() => TextChange());
            VisitItemSelectedCommand = new Command(() => VisitItemSelected());

            // Without stored configsGenerales, the settings are fetched. That fetch is started
            // without being awaited, and LoadData is called right after it.
            if (local.configsGenerales != null)

            {
                _isManual = local.configsGenerales.UsarRegistroManual;
            }
            else
            {
                LoadGenralConfigsIOs();
            }

            LoadData();



        }


        public async void VisitItemSelected()
        {
            // A null selection does nothing; otherwise the details page receives the current
            // AccessSelected together with the tapped record.
            if (SelectVisitItem != null)
            {
                await Navigation.PushAsync(new PhotoRegisterDetailsPage(AccessSelected, SelectVisitItem));

            }
        }


        public void TextChange()
        {

            try
            {
                // With no loaded records nothing changes, and an empty or null SearchText restores
                // the full list.
                if (_registerTempVisit != null)
                    if (_registerTempVisit.Count > 0)
                    {
                        if (SearchText != "" && SearchText != null)
                        {
                            var filter = new ObservableCollection<VisitModel>();


                            // Both the field and the keyword are lowered, giving a
                            // case-insensitive substring test over Empresa, Name, ApellidosFamilia
                            // and Description; empty fields are skipped. Example: SearchText "Ana"
                            // becomes "ana" and matches a Name of "Mariana".
                            string keyWord = SearchText.ToLower();
                            foreach (var item in _registerTempVisit)
                            {
                                if ((!string.IsNullOrEmpty(item.Empresa) && item.Empresa.ToLower().Contains(keyWord)) || (!String.IsNullOrEmpty(item.Name) && item.Name.ToLower().Contains(keyWord))
                                    || (!String.IsNullOrEmpty(item.ApellidosFamilia) && item.ApellidosFamilia.ToLower().Contains(keyWord) || (!string.IsNullOrEmpty(item.Description) && item.Description.ToLower().Contains(keyWord))
                                    ))
                                {
                                    filter.Add(item);
                                }

                            }
                            // When nothing matches, RegisterVisit is set to null rather than to an
                            // empty collection.
                            if (filter != null && filter.Count() > 0)
                                RegisterVisit = filter;
                            else
                                RegisterVisit = null;

                        }
                        else
                            RegisterVisit = _registerTempVisit;
                    }

            }

            catch (Exception)
            {


            }

        }

        public void Reconectar()
        {
            LoadData();
        }

        public async void TapChangeAccess()
        {

            // The sheet lists _accessNameList, which is filled only when two or more accesses were
            // loaded.
            var result = await Dialog.ShowActionSheet("Lista de accesos", "Cancelar", null, _accessNameList);

            if (result != "Cancelar")
            {
                AccessSelectedName = result;

                // Every access whose Nombre equals the chosen text is selected, saved under
                // "VisitAccessName" and broadcast, so with duplicate names the last match stays
                // selected.
                foreach (var access in _accessList)
                {
                    if (access.Nombre == result)
                    {
                        AccessSelected = access;
                        await App.LocalStringStorage.SaveLocalData("VisitAccessName", access.Nombre);
                        AccessSelectedName = access.Nombre;
                        MessagingCenter.Send(this, "SetAccessModel", AccessSelected);
                    }
                }




            }
        }

        /// <summary>
        /// Clears the offline, empty-register, bad-request and item flags, and the three
        /// register-type flags, before the request, so a retry through Reconectar or the token
        /// check starts from a reset view. OK fills records and accesses, NoContent sets both empty
        /// states, 0 sets Noconexion, and any other status except 401 sets ShowBadRequest.
        /// </summary>
        public async void LoadData()
        {

            Noconexion = false;
            ShowEmptyStateRegister = false;
            ShowBadRequest = false;

            ShowItems = false;
            IsLoading = true;

            IsManualRegister = false;
            IsPhotoRegister = false;
            IsQrRegister = false;

            var service = new HttpHelper<VisitGuardModel>();
            var restResult = await service.GetRestServiceDataAsync("RegistroVisita");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {

                SetUpGuardRecordData(restResult.GuardVisitRecord);
                SetUpAccessData(restResult.Access);

                ShowItems = true;

            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // On a 401, the token check receives LoadData and ErrorToken as callbacks;
                // IsLoading is still cleared below once this call returns.
                App.Logout.CheckToken(LoadData, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.NoContent)
            {
                ShowEmptyStateProgram = true;
                ShowEmptyStateRegister = true;
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else
            {
                ShowBadRequest = true;
            }

            IsLoading = false;


        }


        /// <summary>
        /// Maps the token-check error code to a view flag; codes other than CONNEXION and
        /// BADREQUEST leave the view unchanged.
        /// </summary>
        public void ErrorToken(int state)
        {
            switch (state)
            {
                case (int)ErrorCode.CONNEXION:
                    Noconexion = true;
                    break;

                case (int)ErrorCode.BADREQUEST:
                    ShowBadRequest = true;
                    break;
            }


        }

        /// <summary>
        /// RegisterVisit and _registerTempVisit point to the same collection, and filtering only
        /// ever builds new collections, so the loaded records are not altered by a search.
        /// GenerateGuardFields runs on each record before display. An empty list still replaces the
        /// old one and shows the empty state.
        /// </summary>
        private void SetUpGuardRecordData(ObservableCollection<VisitModel> visits)
        {
            if (visits.Count > 0)
            {


                IsManualRegister = _isManual;

                ShowEmptyStateRegister = false;
                foreach (var visit in visits)
                {
                    visit.GenerateGuardFields();
                }

                RegisterVisit = visits;
                _registerTempVisit = visits;

            }
            else
            {
                RegisterVisit = visits;
                _registerTempVisit = visits;
                ShowEmptyStateRegister = true;
            }





        }

        /// <summary>
        /// Needs at least one access, because the single-access branch and every fallback read
        /// index 0.
        /// </summary>
        private async void SetUpAccessData(List<AccesosModel> accesos)
        {
            _accessList = accesos;
            AccessHeight = 0;
            // AccessHeight stays 0 with a single access and becomes 60 when there are several,
            // which is also when the name list is built.
            if (_accessList.Count > 1)
            {
                _accessNameList = new string[_accessList.Count];
                for (int i = 0; i < _accessList.Count; i++)
                {
                    _accessNameList[i] = _accessList[i].Nombre;
                }
                AccessHeight = 60;


                // The saved name is compared by exact Nombre; the first match is selected and
                // broadcast, and the loop stops there.
                var accessName = App.LocalStringStorage.GetLocalData("VisitAccessName");
                if (accessName != null)
                {
                    for (int i = 0; i < _accessList.Count; i++)
                    {
                        if (accessName == _accessList[i].Nombre)
                        {
                            AccessSelectedName = _accessList[i].Nombre;
                            AccessSelected = _accessList[i];
                            MessagingCenter.Send(this, "SetAccessModel", _accessList[i]);
                            break;

                        }

                    }
                    // If no saved name matched, so AccessSelectedName is still empty or null, the
                    // first access is chosen, saved and broadcast.
                    if (AccessSelectedName == "" || AccessSelectedName == null)
                    {
                        await App.LocalStringStorage.SaveLocalData("VisitAccessName", _accessList[0].Nombre);
                        AccessSelectedName = _accessList[0].Nombre;
                        AccessSelected = _accessList[0];
                        MessagingCenter.Send(this, "SetAccessModel", _accessList[0]);
                    }
                }
                else
                {
                    await App.LocalStringStorage.SaveLocalData("VisitAccessName", _accessList[0].Nombre);
                    AccessSelectedName = _accessList[0].Nombre;
                    AccessSelected = _accessList[0];
                    MessagingCenter.Send(this, "SetAccessModel", _accessList[0]);
                }

            }
            else
            {
                // A single access is selected and broadcast without being saved to local storage.
                MessagingCenter.Send(this, "SetAccessModel", _accessList[0]);
                AccessSelectedName = _accessList[0].Nombre;
                AccessSelected = _accessList[0];
            }
        }


        //Obtengo la información de las configuraciones generales
        public async void LoadGenralConfigsIOs()
        {
            // On OK, the settings are stored on App.LoginUserStatus and _isManual is updated from
            // UsarRegistroManual. A status of 0 marks the connection object from GetConection as
            // not responding, and other statuses change nothing.
            var service = new HttpHelper<ConfigsGeneralesModel>();
            var GetConfig = _ConfigService.GetConection();
            var restResult = await service.GetRestServiceDataAsync("ConfigsGenerales");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                App.LoginUserStatus.configsGenerales = restResult;
                _isManual = restResult.UsarRegistroManual;

            }
            else if (service.StatusServer.StatusCode == 0)
            {
                GetConfig.IsServerResponding = false;
            }

        }

    }
}
