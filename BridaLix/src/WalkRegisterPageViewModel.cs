/*
 * Drives a walk-in visitor registration screen. The constructor takes navigation, config and
 * dialog services plus an AccesosModel, builds the door list and the ID and visit-type pickers,
 * and listens for "SetResident" messages that set Resident after the family search page. Door
 * selection writes into the shared _openGateParameter and _ioAccess. SaveVisitData reads both to
 * post the visit, then passes the returned RFID on to AccessVisitReporPage. MakeCall makes sure
 * the microphone permission is granted before it opens a voice call to the chosen resident.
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
using Xamarin.Forms;

namespace BridaLix
{
    public class WalkRegisterPageViewModel : ObservableObject
    {

        private bool _hasFamily;
        private bool _isFamilyDebitVisible;
        private bool _isLoading;
        private bool _showDoor;
        private int _heightDoors;
        private int _selectedIdIndex;
        private int _doorSelectedIndex;
        /// <summary>
        /// Name of the chosen guard door, set by SetUpDoors and ItemSelected. SaveVisitData maps it
        /// to the EntradaSalida flag, and it stays null when no door qualifies.
        /// </summary>
        private string _ioAccess;
        private List<ConfiguracionPuertasModel> _guardDoors;
        /// <summary>
        /// Gate settings built up across the screen. The constructor sets the identificator and the
        /// debt rule. Door selection sets the door and remote-open flag, the SetResident message
        /// sets FamilyEnabled, and a successful save sets the RFID. The whole object is then handed
        /// to AccessVisitReporPage.
        /// </summary>
        private OpenGateParameterModel _openGateParameter;
        private ResidentModel _resident;
        private VisitModel _visita;
        private List<GenericPickerData> _idTypes;
        private List<GenericPickerData> _visitTypes;
        private GenericPickerData _selectedId;
        private int _typeVisitSelectIndex;

        /// <summary>
        /// Set only by the SetResident handler. It shows the debt warning for a resident who is not
        /// enabled when the configuration forbids opening for residents with debt.
        /// </summary>
        public bool IsFamilyDebitVisible
        {
            get { return _isFamilyDebitVisible; }
            set { SetProperty(ref _isFamilyDebitVisible, value); }
        }

        public bool HasFamily
        {
            get { return _hasFamily; }
            set { SetProperty(ref _hasFamily, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public int SelectedIdIndex
        {
            get { return _selectedIdIndex; }
            set { SetProperty(ref _selectedIdIndex, value); }
        }

        public bool ShowDoor
        {
            get { return _showDoor; }
            set { SetProperty(ref _showDoor, value); }
        }

        /// <summary>
        /// SetUpDoors sets this to 170 when more than one door qualifies and to 0 otherwise.
        /// </summary>
        public int HeightDoors
        {
            get { return _heightDoors; }
            set { SetProperty(ref _heightDoors, value); }
        }

        public int DoorSelectedIndex
        {
            get { return _doorSelectedIndex; }
            set { SetProperty(ref _doorSelectedIndex, value); }
        }

        public int TypeVisitSelectIndex
        {
            get { return _typeVisitSelectIndex; }
            set { SetProperty(ref _typeVisitSelectIndex, value); }
        }

        public ResidentModel Resident
        {
            get { return _resident; }
            set { SetProperty(ref _resident, value); }
        }

        /// <summary>
        /// SetUpDoors replaces its ConfiguracionPuertas list with a copy sorted by name.
        /// </summary>
        public AccesosModel Accesos { get; set; }

        public VisitModel Visita
        {
            get { return _visita; }
            set { SetProperty(ref _visita, value); }
        }

        public GenericPickerData SelectedId
        {
            get { return _selectedId; }
            set { SetProperty(ref _selectedId, value); }
        }

        public List<ConfiguracionPuertasModel> GuardDoors
        {
            get { return _guardDoors; }
            set { SetProperty(ref _guardDoors, value); }
        }

        public List<GenericPickerData> IdTypes
        {
            get { return _idTypes; }
            set { SetProperty(ref _idTypes, value); }
        }

        public List<GenericPickerData> VisitTypes
        {
            get { return _visitTypes; }
            set { SetProperty(ref _visitTypes, value); }
        }

        public INavigation Navigation { get; set; }

        public IConfigService Config { get; set; }

        public IDialogService Dialog { get; set; }

        public ICommand SearchFamilyCommand { get; set; }
        public ICommand ChangeFamilyCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand SaveVisitDataCommand { get; set; }
        public ICommand TypeVisitItemSelectedCommand { get; set; }
        public ICommand MakeCallCommand { get; set; }


        /// <summary>
        /// Order matters here: Accesos and _openGateParameter must be assigned before the
        /// Identificador read and before SetUpDoors writes door data into the parameter.
        /// </summary>
        public WalkRegisterPageViewModel(INavigation navigation, IConfigService configService, IDialogService dialogService, AccesosModel accesos)
        {
            Navigation = navigation;
            Config = configService;
            Dialog = dialogService;

            HasFamily = false;
            IsFamilyDebitVisible = false;
            HeightDoors = 0;
            ShowDoor = true;
            IsLoading = false;
            Visita = new VisitModel() { Fecha = DateTime.Now };
            Accesos = accesos;
            _openGateParameter = new OpenGateParameterModel();

            var loginStatus = Config.GetUserStatus();

            _openGateParameter.Identificator = Accesos.Identificador;
            _openGateParameter.OpenUserDebitVisit = loginStatus.configsGenerales.AbrirVisitasDeResidentesConAdeudo;

            SearchFamilyCommand = new Command(() => SearchFamily());
            ChangeFamilyCommand = new Command(() => ChangeFamily());
            ItemSelectedCommand = new Command(() => ItemSelected());
            SaveVisitDataCommand = new Command(() => SaveVisitData());
            TypeVisitItemSelectedCommand = new Command(() => TypeVisitItemSelected());
            MakeCallCommand = new Command(() => MakeCall());

            // When a resident arrives, the debt warning shows only if the configuration disallows
            // visits for residents with debt and the resident is not enabled. For example, setting
            // false and Habilitado false make the warning visible, while setting true always hides
            // it.
            MessagingCenter.Subscribe<SerachFamilyPageViewModel, ResidentModel>(this, "SetResident", (sender, arg) =>
            {
                // The user status is read again on each message rather than reusing the
                // constructor's value.
                var loginStatus_ = Config.GetUserStatus();

                Resident = arg;
                HasFamily = true;
                _openGateParameter.FamilyEnabled = Resident.Habilitado;
                if (!loginStatus_.configsGenerales.AbrirVisitasDeResidentesConAdeudo)
                {
                    IsFamilyDebitVisible = !Resident.Habilitado;
                }
                else
                {
                    IsFamilyDebitVisible = false;
                }
            });

            SetUpDoors();
            SetUpIds();
        }

        /// <summary>
        /// Does nothing when no resident is chosen. When a permission is missing, it shows a
        /// rationale message first if the platform asks for one, then requests the permission. Only
        /// Granted opens the call page, and an Unknown result ends without the denial message.
        /// </summary>
        public async void MakeCall()
        {
            if (Resident != null)
            {
                if (Resident.IsNumberRegistered)
                {
                    var status = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();
                    if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Plugin.Permissions.Abstractions.Permission.Microphone))
                        {
                            await Dialog.ShowMessage("Es necesario el permiso del micrófono para poder realizar llamadas", "Aviso");
                        }

                        status = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
                    }

                    if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        // The call target is built from the resident's name, family, user and
                        // client identifiers.
                        await Navigation.PushModalAsync(new CallVoicePage(new UserCall()
                        { Alias = Resident.Name, Id = Resident.FamilyId, UserId = Resident.UserID, ClienteId = Resident.ClienteId })); ;
                    }
                    else if (status != Plugin.Permissions.Abstractions.PermissionStatus.Unknown)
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

        /// <summary>
        /// Validates in a fixed order: a family must be chosen, the name must be present, and an ID
        /// number is required only when the chosen ID type has an Id above 0. Each failed check
        /// shows a message and returns before IsLoading is set.
        /// </summary>
        public async void SaveVisitData()
        {
            var function = "RegistroVisita/RegistroV_2_0_7";
            var service = new HttpHelper<VisitModel>();

            // Stays 0 when nothing is selected, which skips the identification-number check below.
            var type = 0;

            if (SelectedId != null)
            {
                type = SelectedId.Id;
            }
            
            if (Resident == null)
            {
                await Dialog.ShowMessage("Por favor seleccione una familia", "Faltan datos");
                return;
            }

            if (!DataValidation())
            {
                await Dialog.ShowMessage("Recuerde que el campo nombre es obligatorio", "Faltan datos");
                return;
            }

            // For example, "Pasaporte" (Id 3) with an empty or null Identificacion stops the save.
            if (type > 0)
            {
                if (Visita.Identificacion == null || Visita.Identificacion == "")
                {
                    await Dialog.ShowMessage("Por favor ingrese el numero de identificación", "Faltan datos");
                    return;
                }
            }

            // Cleared at the end after every server branch, including the Unauthorized branch,
            // whose retry sets the flag again.
            IsLoading = true;

            // Maps the selected door name to the entry/exit flag: "E" and "PE" give 1, "S" gives 2,
            // and anything else gives 0.
            var InOut = 0;

            if (_ioAccess == "E")
            {
                InOut = 1;
            }
            else if (_ioAccess == "PE")
            {
                InOut = 1;
            }
            else if (_ioAccess == "S")
            {
                InOut = 2;
            }
            else
            {
                InOut = 0;
            }

            // The payload uses fixed "." values for Description and Placas and TipoRegistro 4, and
            // takes the visit type from the picker index. A null Identificacion is sent as "."
            // while an empty string is sent unchanged, which only gets this far when the ID type
            // is 0.
            var result = await service.PostServiceDataAsync(function, new VisitModel
            {
                Name = Visita.Name,
                Fecha = Visita.Fecha,
                FamiliaId = Resident.FamilyId,
                ResidenteId = Resident.Id,
                Description = ".",
                Placas = ".",
                TipoRegistro = 4,
                TipoVisita = VisitTypes[TypeVisitSelectIndex].Id,
                TipoIdentificacion = type,
                Identificacion = Visita.Identificacion == null ? "." : Visita.Identificacion,
                EntradaSalida = InOut
            });

            // Under OK, a missing error or code 0 stores the RFID and opens the report page, code
            // 1 shows the server's message, and any other code shows nothing.
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                if (result.Error == null || result.Error.ErrorCode == 0)
                {

                    _openGateParameter.RFID = result.RFID;
                    await Navigation.PushModalAsync(new AccessVisitReporPage(_openGateParameter));



                }
                else if (result.Error.ErrorCode == 1)
                {
                    await Dialog.ShowMessage(result.Error.Message, "Aviso");
                }
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // Hands CheckToken a retry of this whole method plus ErrorToken as the failure
                // handler.
                App.Logout.CheckToken(() => SaveVisitData(), ErrorToken);
            }
            //Error por no tener conexión a internet de manera repentina
            else if (((int)service.StatusServer.StatusCode) == 0)
            {
                await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
            }
            else
            {
                await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
            }

            IsLoading = false;
        }

        /// <summary>
        /// Failure callback for the token check: state 1 shows the connection message, state 2
        /// shows the generic error, and any other state is silent.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
                    break;
                case 2:
                    await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
                    break;
                default:

                    break;
            }
        }

        /// <summary>
        /// Checks only that Name is neither null nor empty, so a name of spaces passes.
        /// </summary>
        bool DataValidation()
        {
            var dataOk = true;

            if (string.IsNullOrEmpty(Visita.Name))
            {
                dataOk = false;
            }


            return dataOk;
        }

        public async void TypeVisitItemSelected()
        {
            var visitType = VisitTypes[TypeVisitSelectIndex];
            // Saves the chosen index, not the visit type's Id, as a string under "walkTypeVisit".
            await App.LocalStringStorage.SaveLocalData("walkTypeVisit", TypeVisitSelectIndex.ToString());
        }

        /// <summary>
        /// GuardDoors must be non-null and DoorSelectedIndex in range, which SetUpDoors ensures
        /// only when at least one door qualified. AperturaRemotaGuardia 1 maps to true and every
        /// other value maps to false.
        /// </summary>
        public void ItemSelected()
        {
            _openGateParameter.Door = GuardDoors[DoorSelectedIndex].NumeroPuerta;
            _openGateParameter.AllowGuardRemoteOpen = GuardDoors[DoorSelectedIndex].AperturaRemotaGuardia == 1 ? true : false;
            _ioAccess = GuardDoors[DoorSelectedIndex].Nombre;
        }

        /// <summary>
        /// Only opens the search page; the chosen resident comes back through the "SetResident"
        /// message subscribed in the constructor.
        /// </summary>
        public async void SearchFamily()
        {
            await Navigation.PushModalAsync(new SearchFamilyPage());
        }

        public async void ChangeFamily()
        {
            await Navigation.PushModalAsync(new SearchFamilyPage());
        }

        /// <summary>
        /// The first entry (Id 0) is preselected, so by default no identification number is
        /// required. TypeVisitSelectIndex starts at 0, which picks the visit type with Id 0.
        /// </summary>
        void SetUpIds()
        {
            var idType = new List<GenericPickerData>();

            idType.Add(new GenericPickerData { Id = 0, Value = "Sin Identificación" });
            idType.Add(new GenericPickerData { Id = 1, Value = "Credencial de elector" });
            idType.Add(new GenericPickerData { Id = 2, Value = "Liciencia de conducir" });
            idType.Add(new GenericPickerData { Id = 3, Value = "Pasaporte" });

            IdTypes = idType;
            SelectedId = IdTypes[0];
            SelectedIdIndex = 0;

            var visitTypeData = new List<GenericPickerData>();

            visitTypeData.Add(new GenericPickerData { Id = 0, Value = "Visita Normal" });
            visitTypeData.Add(new GenericPickerData { Id = 1, Value = "Empleado" });
            visitTypeData.Add(new GenericPickerData { Id = 2, Value = "Transporte" });
            visitTypeData.Add(new GenericPickerData { Id = 3, Value = "Comida" });
            visitTypeData.Add(new GenericPickerData { Id = 4, Value = "Paquetería" });

            VisitTypes = visitTypeData;
        }

        /// <summary>
        /// Sorts Accesos' doors by name in descending order and writes the sorted list back. It
        /// keeps only doors with BotonGuardia 1 named "E" or "P", copying each one and renaming "P"
        /// to "PE". For example, guard doors "E", "S" and "P" sort to "S", "P", "E" and yield "PE",
        /// "E", so "PE" becomes the default.
        /// </summary>
        private async void SetUpDoors()
        {
            var doors = new List<ConfiguracionPuertasModel>();

            Accesos.ConfiguracionPuertas = Accesos.ConfiguracionPuertas.OrderByDescending(x => x.Nombre).ToList();

            foreach (var door in Accesos.ConfiguracionPuertas)
            {
                if (door.BotonGuardia == 1)
                {
                    if (door.Nombre == "E" || door.Nombre == "P")
                    {
                        if (door.Nombre == "P")
                        {
                            doors.Add(new ConfiguracionPuertasModel
                            {
                                Nombre = "PE",
                                NumeroPuerta = door.NumeroPuerta,
                                Descripcion = door.Descripcion,
                                AperturaRemotaGuardia = door.AperturaRemotaGuardia,
                                BotonGuardia = door.BotonGuardia
                            });
                        }
                        else
                        {
                            doors.Add(new ConfiguracionPuertasModel
                            {
                                Nombre = door.Nombre,
                                NumeroPuerta = door.NumeroPuerta,
                                Descripcion = door.Descripcion,
                                AperturaRemotaGuardia = door.AperturaRemotaGuardia,
                                BotonGuardia = door.BotonGuardia
                            });
                        }
                    }
                }
            }

            // More than one door shows the picker and preselects the first. Exactly one hides the
            // picker but still uses that door. None hides it, warns the user, and leaves the door
            // and _ioAccess unset, so the save sends EntradaSalida 0.
            if (doors.Count > 1)
            {
                GuardDoors = doors;
                HeightDoors = 170;
                ShowDoor = true;
                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1 ? true : false;
                _ioAccess = GuardDoors[0].Nombre;
            }
            else if (doors.Count == 1)
            {
                HeightDoors = 0;
                ShowDoor = false;

                GuardDoors = doors;
                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1 ? true : false;
                _ioAccess = GuardDoors[0].Nombre;
            }
            else
            {
                HeightDoors = 0;
                ShowDoor = false;
                await Dialog.ShowMessage("El mensaje de aviso no será enviado al residente, debido a que aún no se ha configurado ninguna puerta de acceso", "Aviso");
            }
        }

        /// <summary>
        /// Scans the main page's navigation stack from the bottom and removes only the first page
        /// whose runtime type is exactly Page, so subclasses don't match. When no page matches,
        /// nothing changes.
        /// </summary>
        public void RemovePage(Type Page)
        {
            int i = Application.Current.MainPage.Navigation.NavigationStack.Count;
            INavigation nav = Application.Current.MainPage.Navigation;

            if (i > 0)
            {
                for (int x = 0; x < i; x++)
                {
                    if (nav.NavigationStack[x].GetType() == Page)
                    {
                        nav.RemovePage(nav.NavigationStack[x]);
                        return;
                    }
                }
            }
        }
    }
}
