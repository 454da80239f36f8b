/*
 * Drives a visitor registration form at a guard post. Typing a license plate looks up earlier
 * visits in a local repository to prefill and highlight fields. A family search page returns the
 * chosen resident through the "SetResident" message, and the guard picks one of the configured
 * "E"/"S" doors. SaveVisitData then posts the visit, saves or updates the local record, and opens
 * the access report page. The shared _openGateParameter is filled in stages: the constructor, the
 * resident message, door setup or selection, and finally the server's RFID.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Net;
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Services;
using BridaLix.Data;

namespace BridaLix
{
    /// <summary>
    /// Holds the form's state and routes every command to a method. The constructor must run before
    /// any command, because it sets the services, the access configuration and the door and
    /// visit-type lists that those methods read.
    /// </summary>
    public class QrRegisterVisitViewModel : ObservableObject
    {
        #region Properties
        private bool _hasFamily;
        /// <summary>
        /// Name of the chosen door, which is "E" or "S" after SetUpDoors filters the doors. It
        /// stays null when no door qualifies, and SaveVisitData then sends 0 as the entry/exit
        /// value.
        /// </summary>
        private string _ioAccess;
        private bool _isFamilyDebitVisible, _showDoor;
        /// <summary>
        /// _heightDoors is 160 only when more than one door is offered. _typeVisitSelectIndex is
        /// used directly as an index into VisitTypes when saving.
        /// </summary>
        private int _heightDoors, _doorSelectedIndex, _typeVisitSelectIndex;
        private ResidentModel _resident;
        private VisitModel visita;
        private List<ConfiguracionPuertasModel> _guardDoors;
        private OpenGateParameterModel _openGateParameter;
        private List<GenericPickerData> _visitTypes;
        private bool _isLoading;
        /// <summary>
        /// Highlight color for fields that were prefilled from a stored visit; _baseColor marks
        /// fields that were not.
        /// </summary>
        private string _selectColor = "#fae4a5";
        private string _baseColor = "#ffffff";
        private string _nameBgColor1, _placasBgColor1, _vehiculoBgColor1, _colorBgColor1, _descriptionBgColor1;
        /// <summary>
        /// _isNew and idlocalVisit record whether the current plate matched a stored local record.
        /// No match gives true with id -1; a match gives false with that record's Id. After a
        /// successful post this decides between Save and Update.
        /// </summary>
        private bool _isNew;
        private Int64 idlocalVisit;

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }


        public int DoorSelectedIndex
        {
            get => _doorSelectedIndex;
            set => this.SetProperty(ref _doorSelectedIndex, value, "DoorSelectedIndex");
        }

        public bool ShowDoor
        {
            get => _showDoor;
            set => SetProperty(ref _showDoor, value);
        }

        public int HeightDoors
        {
            get => _heightDoors;
            set => SetProperty(ref _heightDoors, value);
        }

        /// <summary>
        /// Becomes true only when the chosen resident is not enabled and the general configuration
        /// does not allow opening for residents with debt.
        /// </summary>
        public bool IsFamilyDebitVisible
        {
            get => _isFamilyDebitVisible;
            set => SetProperty(ref _isFamilyDebitVisible, value);
        }
        public bool HasFamily
        {
            get => _hasFamily;
            set => SetProperty(ref _hasFamily, value);
        }

        public int TypeVisitSelectIndex
        {
            get { return _typeVisitSelectIndex; }
            set { SetProperty(ref _typeVisitSelectIndex, value); }
        }

        public string nameBgColor
        {
            get { return _nameBgColor1; }
            set { SetProperty(ref _nameBgColor1, value); }
        }

        public string placasBgColor
        {
            get { return _placasBgColor1; }
            set { SetProperty(ref _placasBgColor1, value); }
        }

        public string vehiculoBgColor
        {
            get { return _vehiculoBgColor1; }
            set { SetProperty(ref _vehiculoBgColor1, value); }
        }

        public string colorBgColor
        {
            get { return _colorBgColor1; }
            set { SetProperty(ref _colorBgColor1, value); }
        }

        public string descriptionBgColor
        {
            get { return _descriptionBgColor1; }
            set { SetProperty(ref _descriptionBgColor1, value); }
        }

        public ResidentModel Resident
        {
            get => _resident;
            set => SetProperty(ref _resident, value);
        }

        public List<GenericPickerData> VisitTypes
        {
            get => _visitTypes;
            set => SetProperty(ref _visitTypes, value);
        }

        /// <summary>
        /// Plain auto property with no change notification; the constructor reads its Identificador
        /// and ConfiguracionPuertas, so it must not be null.
        /// </summary>
        public AccesosModel Accesos { get; set; }

        public List<ConfiguracionPuertasModel> GuardDoors
        {
            get => _guardDoors;
            set => SetProperty(ref _guardDoors, value);
        }

        public VisitModel Visita {
            get => visita; 
            set => SetProperty(ref visita,value);
        }

        public INavigation Navigation { get; set; }

        public IConfigService _ConfigService { get; set; }
        public IDialogService _DialogService { get; set; }

        public ICommand SaveVisitDataCommand { get; set; }
        public ICommand SearchFamilyCommand { get; set; }
        public ICommand ChangeFamilyCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand MakeCallCommand { get; set; }
        public ICommand PlacasTextChangeCommand { get; set; }
 
        #endregion

        #region Constructor
        /// <summary>
        /// Order matters here: Accesos is assigned before Identificador is read and before
        /// SetUpDoors runs. SetUpDoors is async void, so its "no door" dialog runs without the
        /// constructor waiting for it.
        /// </summary>
        public QrRegisterVisitViewModel(INavigation navigation, IConfigService configService, IDialogService dialogService,AccesosModel accesos) : base(false)
        {
            Navigation = navigation;
            _ConfigService = configService;
            _DialogService = dialogService;

            HasFamily = false;
            IsFamilyDebitVisible = false;
            HeightDoors = 0;
            ShowDoor = false;
            IsLoading = false;
            _isNew = true;

            _openGateParameter = new OpenGateParameterModel();
            // Fecha is stamped once here, and again whenever PlacasTextChange replaces the visit;
            // SaveVisitData posts that value unchanged.
            this.Visita = new VisitModel(){
                Fecha = System.DateTime.Now
            };
            this.Accesos = accesos;

            // Login status is read once here to copy the debt-opening setting into the gate
            // parameter.
            LoginStatus loginStatus = _ConfigService.GetUserStatus();

            _openGateParameter.Identificator = Accesos.Identificador;
            _openGateParameter.OpenUserDebitVisit = loginStatus.configsGenerales.AbrirVisitasDeResidentesConAdeudo;

            SaveVisitDataCommand = new Command(() => SaveVisitData());
            SearchFamilyCommand = new Command(() => SearchFamily());
            ChangeFamilyCommand = new Command(() => ChangeFamily());
            ItemSelectedCommand = new Command(() => ItemSelected());
            MakeCallCommand = new Command(() => MakeCall());
            PlacasTextChangeCommand = new Command(() => PlacasTextChange());
            
            // Receives the resident picked on the family search page. The status is read again on
            // each message, so the current setting applies. Example: setting false and Habilitado
            // false shows the debt warning; with the setting true the warning stays hidden
            // whatever Habilitado is.
            MessagingCenter.Subscribe<SerachFamilyPageViewModel, ResidentModel>(this, "SetResident", (sender, arg) =>
            {
                LoginStatus currentStatus = _ConfigService.GetUserStatus();

                this.Resident = arg;

                this.HasFamily = true;

                // The resident's enabled flag travels to the report page inside the gate
                // parameter.
                _openGateParameter.FamilyEnabled = Resident.Habilitado;

                if(!currentStatus.configsGenerales.AbrirVisitasDeResidentesConAdeudo){

                    this.IsFamilyDebitVisible = Resident.Habilitado == false;
                }else{                
                    this.IsFamilyDebitVisible = false;
                }
            });

            // When the gate page sends "ClosePage", the whole stack is popped back to the root
            // page without animation.
            MessagingCenter.Subscribe<VisitGatePageViewModel, string>(this, "ClosePage", async (sender, arg) =>
            {
               await this.Navigation.PopToRootAsync(false);
            });

            // Both lists are built up front: PlacasTextChange and SaveVisitData index VisitTypes,
            // and ItemSelected indexes GuardDoors.
            SetUpDoors();
            SetUpTypeVisit();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Normalizes the plate before the lookup by lowercasing it and removing spaces and
        /// hyphens, so "ABC 12-3" becomes "abc123". On a match it loads the stored fields and marks
        /// the visit as an update. With no match it clears the other fields, keeps the typed plate
        /// and marks the visit as new.
        /// </summary>
        public void PlacasTextChange(){
            // A null or empty plate leaves the form and the new/update state as they were.
            if(visita.Placas == null || visita.Placas == "") return;

            VisitRepository repo = new VisitRepository();
            string palcasTmp = visita.Placas.ToLower();
            palcasTmp = palcasTmp.Replace(" ","");
            palcasTmp = palcasTmp.Replace("-","");

            VisitRepo item = repo.GetVisit(palcasTmp);

            if(item != null){
                VisitModel tmp = new VisitModel(){
                    Name = item.Name,
                    Color = item.Color,
                    Description = item.Description,
                    Vehiculo = item.Vehiculo,
                    Placas = item.Placas,
                    TipoVisita = item.TipoVisita
                };
                _isNew = false;
                idlocalVisit = item.Id;
                tmp.Fecha = DateTime.Now;
                // Assigning a new object through the Visita setter lets SetProperty notify the
                // view, instead of changing the bound object field by field.
                this.Visita = tmp;

                // Ids in VisitTypes equal their list positions (0–4), so a matched Id also works
                // as the picker index. For example, a stored TipoVisita of 3 selects "Comida" at
                // index 3. If no Id matches, the index stays unchanged.
                if(VisitTypes != null){
                    foreach(GenericPickerData g in VisitTypes){
                        if(g.Id == item.TipoVisita){
                            this.TypeVisitSelectIndex = g.Id;
                            break;
                        }
                    }
                }

                // Each field that has text gets the highlight color; a field stored as "" keeps
                // the base color.
                this.nameBgColor = item.Name != "" ?  _selectColor : _baseColor;
                this.placasBgColor = item.Placas != "" ?  _selectColor : _baseColor;
                this.vehiculoBgColor = item.Vehiculo != "" ?  _selectColor : _baseColor;
                this.colorBgColor = item.Color != "" ?  _selectColor : _baseColor;
                this.descriptionBgColor = item.Description != "" ?  _selectColor : _baseColor;

            }else{
                // Only the plate is carried over, so a visit that stops matching does not keep the
                // previous match's name, color or vehicle.
                VisitModel tmp = new VisitModel(){
                    Name = "",
                    Color = "",
                    Description = "",
                    Vehiculo = "",
                    Placas = visita.Placas
                };
                _isNew = true;
                idlocalVisit = -1;
                tmp.Fecha = DateTime.Now;
                this.Visita = tmp;
                this.nameBgColor = _baseColor;
                this.placasBgColor = _baseColor;
                this.vehiculoBgColor = _baseColor;
                this.colorBgColor = _baseColor;
                this.descriptionBgColor = _baseColor;
            }
        }

        /// <summary>
        /// Does nothing until a resident is chosen, and needs a registered number. It checks the
        /// microphone permission, shows a rationale when the platform asks for one, then requests
        /// the permission. A granted result opens the call page as a modal with the resident's
        /// identifiers.
        /// </summary>
        public async void MakeCall()
        {
            if(this.Resident != null){
                if(this.Resident.IsNumberRegistered){
                    var status = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<Plugin.Permissions.MicrophonePermission>();

                    if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        if (await Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Microphone))
                        {
                            await _DialogService.ShowMessage("Es necesario el permiso del micrófono para poder realizar llamadas", "Aviso");
                        }

                        status = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.MicrophonePermission>();
                    }

                    if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await this.Navigation.PushModalAsync(new CallVoicePage(new UserCall() { Alias = Resident.Name, Id = Resident.FamilyId, UserId = Resident.UserID, ClienteId = Resident.ClienteId}));
                    }else if (status != Plugin.Permissions.Abstractions.PermissionStatus.Unknown){
                        await _DialogService.ShowMessage("El permiso del micrófono fue denegado","Aviso");
                    }
                }else{
                    await _DialogService.ShowMessage("Vecino sin número registrado","Aviso");
                }
            }
        }

        /// <summary>
        /// Copies the chosen door's number, its remote-open flag (1 means allowed) and its name
        /// into the gate parameter and _ioAccess. GuardDoors must be set and DoorSelectedIndex must
        /// fall within it.
        /// </summary>
        public async void ItemSelected()
        {
           _openGateParameter.Door = GuardDoors[DoorSelectedIndex].NumeroPuerta;
           _openGateParameter.AllowGuardRemoteOpen = GuardDoors[DoorSelectedIndex].AperturaRemotaGuardia == 1;
           _ioAccess = GuardDoors[DoorSelectedIndex].Nombre;
        }

        /// <summary>
        /// Checks name and plate first, then that a resident is chosen, before showing the loading
        /// state and posting. The result is then handled by HTTP status: OK, Unauthorized, 0, or
        /// anything else.
        /// </summary>
        public async void SaveVisitData()
        {
            const string serviceName = "RegistroVisita/RegistroV_2_0_7";
            HttpHelper<VisitModel> service = new HttpHelper<VisitModel>();
            VisitRepository repo = new VisitRepository();

            if (!DataValidation())
            {
                await _DialogService.ShowMessage("Recuerde que los campos nombre y placas son obligatorios", "Faltan datos");
                return;
            }
           
            if (Resident == null)
            {
                await _DialogService.ShowMessage("Por favor seleccione una familia", "Faltan datos");
                return;
            }

            IsLoading = true;
            // Maps the door name to the value sent as EntradaSalida: "E" gives 1, "S" gives 2, and
            // any other value, including null, gives 0.
            int io = 0;

            if(_ioAccess == "E")
            {
                io = 1;
            }
            else if(_ioAccess == "S")
            {
                io = 2;
            }
            else
            {
                io = 0;
            }


            // An empty or null Description is sent as ".". TipoRegistro 1, TipoIdentificacion 0
            // and Identificacion "." are fixed, and TipoVisita is read through the picker index.
            VisitModel alive = await service.PostServiceDataAsync(serviceName, new VisitModel
            {
                Name = this.Visita.Name,
                Color = this.Visita.Color,
                Placas = this.Visita.Placas,
                Description = this.Visita.Description == "" || this.Visita.Description == null ? "." : this.Visita.Description,
                Fecha = this.Visita.Fecha,
                Vehiculo = this.Visita.Vehiculo,
                FamiliaId = Resident.FamilyId,
                ResidenteId = Resident.Id,
                TipoRegistro = 1,
                TipoVisita = VisitTypes[TypeVisitSelectIndex].Id,
                TipoIdentificacion = 0,
                Identificacion = ".",
                EntradaSalida = io
            });


            VisitRepo visitRepo =  repo.GetVisit(visita.Placas);

            // Success needs both an OK status and either no error object or ErrorCode 0; only then
            // is the server's RFID stored for the gate.
            if(service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                if(alive.Error == null || alive.Error.ErrorCode == 0)
                {
                    _openGateParameter.RFID = alive.RFID;
                    // New records store the plate normalized the same way PlacasTextChange does,
                    // so later typing of "ABC 12-3" or "abc123" finds them.
                    if(_isNew){
                        string placasTmp = visita.Placas.ToLower();
                        placasTmp = placasTmp.Replace(" ","");
                        placasTmp = placasTmp.Replace("-","");
                        //AddVisit
                        repo.Save(new VisitRepo
                        {
                            Name = this.Visita.Name != null ? this.Visita.Name : "",
                            Placas = this.visita.Placas != null ? placasTmp : "",
                            Description = this.visita.Description != null ? this.visita.Description : "",
                            Color = this.visita.Color != null ? this.visita.Color : "",
                            Vehiculo = this.visita.Vehiculo != null ? this.visita.Vehiculo : "",
                            TipoVisita = VisitTypes[TypeVisitSelectIndex].Id
                        });
                    }else{
                        //Update
                        repo.Update(new VisitRepo
                        {
                            Id = idlocalVisit,
                            Name = this.Visita.Name != null ? this.Visita.Name : "",
                            Placas = this.visita.Placas != null ? this.visita.Placas.ToLower() : "",
                            Description = this.visita.Description != null ? this.visita.Description : "",
                            Color = this.visita.Color != null ? this.visita.Color : "",
                            Vehiculo = this.visita.Vehiculo != null ? this.visita.Vehiculo : "",
                            TipoVisita = VisitTypes[TypeVisitSelectIndex].Id
                        });
                    }
                    // Opens the report page with the gate parameter as filled in by the
                    // constructor, the resident message, the door choice and the RFID above.
                    await this.Navigation.PushModalAsync(new AccessVisitReporPage(_openGateParameter));
                }
                else
                {
                    // The server's own error message is shown when it answers OK but reports an
                    // error code.
                    await _DialogService.ShowMessage(alive.Error.Message,"Aviso");
                }
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // On Unauthorized the token check receives this method for SaveVisitData and
                // ErrorToken for its failure states.
                App.Logout.CheckToken(SaveVisitData, ErrorToken);
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                await _DialogService.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
            }
            else
            {
                await _DialogService.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
            }
            // Reached after every status branch, so the loading indicator clears once a post was
            // attempted.
            IsLoading = false;
        }

        /// <summary>
        /// State 1 is reported as a connection problem and state 2 as an unexpected error; any
        /// other state shows nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await _DialogService.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
                    break;
                case 2:
                    await _DialogService.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
                    break;
            }
        }
        /// <summary>
        /// Both name and plate must be non-empty; missing either one fails the check.
        /// </summary>
        private bool DataValidation()
        {
            bool state = true;

            if (string.IsNullOrEmpty(Visita.Name))
            {
                state = false;
            }

            if (string.IsNullOrEmpty(Visita.Placas))
            {
                state = false;
            }

            return state;
        }

        /// <summary>
        /// The chosen family comes back through the "SetResident" subscription set up in the
        /// constructor, not through a return value.
        /// </summary>
        public async void SearchFamily()
        {
            await this.Navigation.PushModalAsync(new SearchFamilyPage());
        }

        public async void ChangeFamily()
        {
            await this.Navigation.PushModalAsync(new SearchFamilyPage());
        }

        /// <summary>
        /// Keeps only doors with BotonGuardia 1 whose name is "E" or "S", copying each into a new
        /// model. With two or more, the picker is shown at height 160 and the first door is the
        /// default. With exactly one, the picker stays hidden and that door is used. With none, a
        /// warning appears, GuardDoors stays null and no door is set on the gate parameter.
        /// </summary>
        private async void SetUpDoors()
        {
            List<ConfiguracionPuertasModel> configPuerta = new List<ConfiguracionPuertasModel>();
            var puertas = Accesos.ConfiguracionPuertas;

            foreach (var itm in puertas)
            {
                if (itm.BotonGuardia == 1)
                {
                    if(itm.Nombre == "E" || itm.Nombre == "S")
                        configPuerta.Add(new ConfiguracionPuertasModel 
                        {
                            Nombre = itm.Nombre,
                            NumeroPuerta = itm.NumeroPuerta,
                            Descripcion = itm.Descripcion,
                            AperturaRemotaGuardia = itm.AperturaRemotaGuardia,
                            BotonGuardia = itm.BotonGuardia
                        });
                }
            }

            if (configPuerta.Count > 1)
            {
                this.GuardDoors = configPuerta;
                this.HeightDoors = 160;
                this.ShowDoor = true;
                _openGateParameter.Door = this.GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1;
                _ioAccess = GuardDoors[0].Nombre;
            }
            else if(configPuerta.Count == 1)
            {
                this.HeightDoors = 0;
                this.ShowDoor = false;
                this.GuardDoors = configPuerta;
                _openGateParameter.Door = this.GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1;
                _ioAccess = GuardDoors[0].Nombre;
            }
            else
            {
                this.HeightDoors = 0;
                this.ShowDoor = false;
                await _DialogService.ShowMessage("El mensaje de aviso no será enviado al residente, debido a que aún no se ha configurado ninguna puerta de acceso", "Aviso");
            }
        }

        /// <summary>
        /// Ids are deliberately equal to list positions, which lets PlacasTextChange use a stored
        /// Id as the picker index and SaveVisitData read the Id back by index.
        /// </summary>
        private void SetUpTypeVisit()
        {
           List<GenericPickerData> tmp = new List<GenericPickerData>();

           tmp.Add(new GenericPickerData(){ Id = 0, Value = "Visita Normal" });
           tmp.Add(new GenericPickerData(){ Id = 1, Value = "Empleado" });
           tmp.Add(new GenericPickerData(){ Id = 2, Value = "Transporte" });
           tmp.Add(new GenericPickerData(){ Id = 3, Value = "Comida" });
           tmp.Add(new GenericPickerData(){ Id = 4, Value = "Paquetería" });

           this.VisitTypes = tmp;
        }

        /// <summary>
        /// Scans the application's main navigation stack from the bottom. It removes only the first
        /// page whose runtime type exactly equals the given type, so subclasses do not match and at
        /// most one page is removed. An empty stack does nothing.
        /// </summary>
        public void RemovePage(Type Page)
        {
            int pagesCount = Application.Current.MainPage.Navigation.NavigationStack.Count;
            var nav = Application.Current.MainPage.Navigation;

            if (pagesCount > 0)
            {
                for (int i = 0; i < pagesCount; i++)
                {
                    if (nav.NavigationStack[i].GetType() == Page)
                    {
                        nav.RemovePage(nav.NavigationStack[i]);
                        break;
                    }
                }
            }
        }

        
        #endregion

    }
}
