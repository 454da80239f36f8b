/*
 * Backs the screen where a guard registers a scheduled visit at a gate. The constructor copies the
 * visit and access data, fills `_openGateParameter` from the visit RFID, the access identifier and
 * the user's debit setting, then picks the guard doors and loads the family from the visit. Door
 * selection sets the current door, the door number, the remote-open flag and the entry/exit code
 * that `VerifyQr` reads. `VerifyQr` validates name and plates, checks the remaining uses for the
 * door, posts the registration, and on success opens the access report page with the shared
 * `_openGateParameter`. Messenger subscriptions can replace the family (`SetFamily`) or return to
 * the root page (`ClosePage`).
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BridaLix.Data;
using BridaLix.Models;
using BridaLix.Services;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BridaLix
{
    public class ScheduleRegisterPageViewModel : ObservableObject
    {
        #region Definición de variables

        private Boolean _hasFamily;
        private String _familyName;
        private String _familyAddress;
        private Boolean _isFamilyDebitVisible;
        /// <summary>
        /// Holds the `Nombre` of the current door. `VerifyQr` maps "E" to 1, "S" to 2 and any other
        /// value to 0.
        /// </summary>
        private String _ioAccess;
        private Boolean _showDoor;
        private int _heightDoors;
        private int _doorSelectedIndex;
        private bool _showItems;
        private bool _indicator;
        /// <summary>
        /// Set only by the `SetFamily` message. While it is null, `VerifyQr` falls back to the
        /// family and resident ids stored on the visit.
        /// </summary>
        private FamilyModel _family;
        private VisitModel _visita;
        private List<ConfiguracionPuertasModel> _guardDoors;
        /// <summary>
        /// Set by `SetUpDoors` or `ItemSelected`. It stays null when no configured door has
        /// `BotonGuardia` equal to 1.
        /// </summary>
        private ConfiguracionPuertasModel _selectedDoor;
        /// <summary>
        /// One parameter object is filled step by step by the constructor, `SetUpDoors`,
        /// `ItemSelected`, the `SetFamily` handler, `SetUpFamily` and `VerifyQr`. It is then handed
        /// whole to `AccessVisitReporPage`.
        /// </summary>
        private OpenGateParameterModel _openGateParameter;
        private List<GenericPickerData> _visitTypes;
        private int _typeVisitSelectIndex;
        private bool _noConexion;
        private bool _showBadState;
        private bool _showQrUse;
        private int _inPuts;
        private int _outPuts;

        #endregion

        #region Definición de propiedades        
        /// <summary>
        /// Both counters are copied from the visit once, in the constructor.
        /// </summary>
        public int InPuts
        {
            get { return _inPuts; }
            set { SetProperty(ref _inPuts, value); }
        }

        public int OutPuts
        {
            get { return _outPuts; }
            set { SetProperty(ref _outPuts, value); }
        }

        public Boolean ShowQrUse
        {
            get { return _showQrUse; }
            set { SetProperty(ref _showQrUse, value); }
        }

        public Boolean ShowBadState
        {
            get { return _showBadState; }
            set { SetProperty(ref _showBadState, value); }
        }

        public Boolean NoConexion
        {
            get { return _noConexion; }
            set { SetProperty(ref _noConexion, value); }
        }

        public int DoorSelectedIndex
        {
            get { return _doorSelectedIndex; }
            set { SetProperty(ref _doorSelectedIndex, value); }
        }

        public bool ShowDoor
        {
            get { return _showDoor; }
            set { SetProperty(ref _showDoor, value); }
        }

        public int HeightDoors
        {
            get { return _heightDoors; }
            set { SetProperty(ref _heightDoors, value); }
        }

        public bool IsFamilyDebitVisible
        {
            get { return _isFamilyDebitVisible; }
            set { SetProperty(ref _isFamilyDebitVisible, value); }
        }

        public string FamilyAddress
        {
            get { return _familyAddress; }
            set { SetProperty(ref _familyAddress, value); }
        }

        public string FamilyName
        {
            get { return _familyName; }
            set { SetProperty(ref _familyName, value); }
        }

        public bool HasFamily
        {
            get { return _hasFamily; }
            set { SetProperty(ref _hasFamily, value); }
        }

        public bool ShowItems
        {
            get { return _showItems; }
            set { SetProperty(ref _showItems, value); }
        }

        public bool Indicator
        {
            get { return _indicator; }
            set { SetProperty(ref _indicator, value); }
        }

        public int TypeVisitSelectIndex
        {
            get { return _typeVisitSelectIndex; }
            set { SetProperty(ref _typeVisitSelectIndex, value); }
        }

        public List<GenericPickerData> VisitTypes
        {
            get { return _visitTypes; }
            set { SetProperty(ref _visitTypes, value); }
        }

        public VisitModel Visita
        {
            get { return _visita; }
            set { SetProperty(ref _visita, value); }
        }

        public Command VerifyQrCommand { get; set; }
        public AccesosModel Acceso { get; set; }

        public List<ConfiguracionPuertasModel> GuardDoors
        {
            get { return _guardDoors; }
            set { SetProperty(ref _guardDoors, value); }
        }

        public INavigation Navigation { get; set; }
        public IConfigService Config { get; set; }
        public IDialogService Dialog { get; set; }
        public ICommand SearchFamilyCommand { get; set; }
        public ICommand ChangeFamilyCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }

        #endregion

        /// <summary>
        /// `_openGateParameter` must exist before `SetUpDoors` and `SetUpFamily` write into it.
        /// `Config` must be assigned before `GetUserStatus` is called on it.
        /// </summary>
        public ScheduleRegisterPageViewModel(INavigation navigation, IDialogService dialog, IConfigService config, VisitModel visit, AccesosModel acceso) : base(false)
        {
            Visita = visit;
            Acceso = acceso;
            Navigation = navigation;
            Config = config;
            Dialog = dialog;
            HasFamily = false;
            IsFamilyDebitVisible = false;
            HeightDoors = 0;
            ShowDoor = false;
            ShowQrUse = false;
            ShowItems = false;
            Indicator = false;
            ShowBadState = false;
            InPuts = Visita.EntradasRestantes;
            OutPuts = Visita.SalidasRestantes;
            _openGateParameter = new OpenGateParameterModel();

            LoginStatus status = Config.GetUserStatus();
            _openGateParameter.RFID = Visita.RFID;
            _openGateParameter.Identificator = Acceso.Identificador;
            // Records whether the general configuration lets gates open for visits of residents
            // with debt.
            _openGateParameter.OpenUserDebitVisit = status.configsGenerales.AbrirVisitasDeResidentesConAdeudo;


            VerifyQrCommand = new Command(() =>
            {
                VerifyQr();
            });

            SearchFamilyCommand = new Command(() =>
            {
                SearchFamily();
            });

            ChangeFamilyCommand = new Command(() =>
            {
                ChangeFamily();
            });

            ItemSelectedCommand = new Command(() =>
            {
                ItemSelected();
            });


            // The message payload is a JSON `FamilyModel`. When the configuration allows opening
            // for debtors, the debit banner stays hidden. Otherwise the banner shows exactly when
            // the family is not enabled. For example, `Habilitado` false with the setting false
            // gives `IsFamilyDebitVisible` true.
            MessagingCenter.Subscribe<SerachFamilyPageViewModel, String>(this, "SetFamily", (sender, arg) =>
            {
                LoginStatus loginStatus = config.GetUserStatus();

                _family = JsonConvert.DeserializeObject<FamilyModel>(arg);
                HasFamily = true;
                FamilyName = _family.FamilyName;
                FamilyAddress = _family.Address;
                _openGateParameter.FamilyEnabled = _family.Habilitado;

                if (!loginStatus.configsGenerales.AbrirVisitasDeResidentesConAdeudo)
                {
                    IsFamilyDebitVisible = !_family.Habilitado;
                }
                else
                {
                    IsFamilyDebitVisible = false;
                }
            });

            // Another gate view model sends this message to unwind the whole stack, without
            // animation.
            MessagingCenter.Subscribe<VisitGatePageViewModel, String>(this, "ClosePage", async (sender, arg) =>
            {
                await Navigation.PopToRootAsync(false);
            });

            // The usage counters are shown only for multi-use invitations. A `NumeroMaximoUsos` of
            // 1 or 0 hides them, and 3 shows them.
            if (Visita.NumeroMaximoUsos <= 1)
            {
                ShowQrUse = false;
            }
            else
            {
                ShowQrUse = true;
            }

            // `SetUpDoors` is async void and is not awaited, so its warning dialog does not delay
            // `SetUpFamily`. A `SetFamily` message arriving later overrides the family fields set
            // here.
            SetUpDoors();
            SetUpFamily();
        }


        /// <summary>
        /// Only reloads the family fields from the in-memory visit. No network call is made.
        /// </summary>
        public void Reconectar()
        {
            SetUpFamily();
        }

        /// <summary>
        /// Async void, so callers cannot await it. `Indicator` drives the busy state and is cleared
        /// on every path, including the catch.
        /// </summary>
        public async void VerifyQr()
        {
            try
            {
                Indicator = true;
                HttpHelper<VisitModel> service = new HttpHelper<VisitModel>();
                if (DataValidation())
                {
                    // The limit check keys on the door name. An exit door only checks
                    // `SalidasRestantes`, and a door named anything other than "E" or "S" skips
                    // both checks.
                    if (_selectedDoor.Nombre == "E" && Visita.EntradasRestantes == 0)
                    {
                        await Dialog.ShowMessage("Se ha agotado el número de usos de entrada. Informe al visitante que necesita una nueva invitación ", "Aviso");
                    }
                    else if (_selectedDoor.Nombre == "S" && Visita.SalidasRestantes == 0)
                    {
                        await Dialog.ShowMessage("Se ha agotado el número de usos de salida. Informe al visitante que necesita una nueva invitación ", "Aviso");
                    }
                    else
                    {

                        // The same door name becomes the `EntradaSalida` code. For example, "S"
                        // gives 2.
                        int io = 0;
                        if (_ioAccess == "E")
                        {
                            io = 1;
                        }
                        else if (_ioAccess == "S")
                        {
                            io = 2;
                        }
                        else
                        {
                            io = 0;
                        }
                        
                            // `TipoRegistro` and `TipoVisita` are fixed at 5, and the
                            // identification fields get "." placeholders. An empty or null
                            // description is also sent as ".".
                            VisitModel visit = await service.PostServiceDataAsync("RegistroVisita/RegistroV_2_0_7", new VisitModel()
                            {
                                VisitasProgramadasId = Visita.Id,
                                Name = Visita.Name,
                                Color = Visita.Color,
                                Placas = Visita.Placas,
                                Description = Visita.Description == "" || Visita.Description == null ? "." : Visita.Description,
                                Vehiculo = Visita.Vehiculo,
                                FamiliaId = _family?.FamilyId ?? Visita.FamiliaId,
                                ResidenteId = _family?.ResidenteId ?? Visita.ResidenteId,
                                Empresa = Visita.Empresa,
                                TipoRegistro = 5,
                                TipoVisita = 5,
                                TipoIdentificacion = 0,
                                Identificacion = ".",
                                EntradaSalida = io


                            });

                            // An HTTP OK can still carry an application error. Only a missing
                            // error or `ErrorCode` 0 opens the report page; otherwise the server
                            // message is shown.
                            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                            {
                                // The RFID returned by the server replaces the one taken from the
                                // visit, before the report page receives the parameter object.
                                _openGateParameter.RFID = visit.RFID;

                                if (visit.Error == null || visit.Error.ErrorCode == 0)
                                {
                                    await Navigation.PushModalAsync(new AccessVisitReporPage(_openGateParameter));
                                }
                                else
                                {
                                    await Dialog.ShowMessage(visit.Error.Message, "Aviso");
                                }
                        }
                            else if ((Int32)service.StatusServer.StatusCode == 0)
                            {
                                await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
                            }
                            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                            {
                                // `VerifyQr` is passed as the callback to rerun after the token
                                // check, and `ErrorToken` as the failure callback.
                                App.Logout.CheckToken(VerifyQr, ErrorToken);
                            }
                            else
                            {
                                await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
                            }
                        
                    }
                }
                else
                {
                    await Dialog.ShowMessage("Recuerde que los campos nombre y placas son obligatorios", "Faltan datos");
                }
                Indicator = false;
            }
            catch
            {
                Indicator = false;
                await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
            }
        }

        /// <summary>
        /// State 1 means no connection and 2 means an unexpected error. Any other value shows
        /// nothing.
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
            }
        }

        /// <summary>
        /// Every value is read through `DoorSelectedIndex`, which must fall inside `GuardDoors`.
        /// The door number is first persisted under the access name plus "_Door", then copied into
        /// the selection state that `VerifyQr` uses.
        /// </summary>
        public async void ItemSelected()
        {
            await App.LocalStringStorage.SaveLocalData(Acceso.Nombre + "_Door", GuardDoors[DoorSelectedIndex].NumeroPuerta.ToString());
            _selectedDoor = GuardDoors[DoorSelectedIndex];
            _openGateParameter.Door = GuardDoors[DoorSelectedIndex].NumeroPuerta;
            // Only an `AperturaRemotaGuardia` of exactly 1 allows remote opening by the guard.
            _openGateParameter.AllowGuardRemoteOpen = GuardDoors[DoorSelectedIndex].AperturaRemotaGuardia == 1 ? true : false;
            _ioAccess = GuardDoors[DoorSelectedIndex].Nombre;
        }

        /// <summary>
        /// Both search commands open the same page. The chosen family comes back through the
        /// `SetFamily` message.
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
        /// Name and plates are both required. Either being null or empty fails validation.
        /// </summary>
        private bool DataValidation()
        {
            bool isValid = true;

            if (String.IsNullOrEmpty(Visita.Name))
            {
                isValid = false;
            }

            if (String.IsNullOrEmpty(Visita.Placas))
            {
                isValid = false;
            }

            return isValid;

        }

        /// <summary>
        /// Keeps only doors with `BotonGuardia` 1, as new copies. With two or more doors, the
        /// picker is shown at height 180 and the first door is preselected. With one door, that
        /// door is selected and the picker stays hidden. With none, only a warning appears, and
        /// `GuardDoors` and `_selectedDoor` keep their previous values.
        /// </summary>
        private async void SetUpDoors()
        {
            List<ConfiguracionPuertasModel> doors = new List<ConfiguracionPuertasModel>();
            foreach (ConfiguracionPuertasModel item in Acceso.ConfiguracionPuertas)
            {
                if (item.BotonGuardia == 1)
                {
                    doors.Add(new ConfiguracionPuertasModel() { Nombre = item.Nombre, NumeroPuerta = item.NumeroPuerta, Descripcion = item.Descripcion, AperturaRemotaGuardia = item.AperturaRemotaGuardia, BotonGuardia = item.BotonGuardia });
                }

            }

            if (doors.Count > 1)
            {
                GuardDoors = doors;
                HeightDoors = 180;
                ShowDoor = true;
                _selectedDoor = GuardDoors[0];
                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1 ? true : false;
                _ioAccess = GuardDoors[0].Nombre;

            }
            else if (doors.Count == 1)
            {
                HeightDoors = 0;
                ShowDoor = false;
                GuardDoors = doors;
                _selectedDoor = GuardDoors[0];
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
        /// Takes the family from the visit itself. A `FamiliaMorosa` visit disables the family and
        /// shows the debit banner whatever the debt configuration says, unlike the `SetFamily`
        /// handler.
        /// </summary>
        private void SetUpFamily()
        {
            ShowItems = true;
            FamilyName = Visita.ApellidosFamilia;
            FamilyAddress = Visita.Direccion;
            HasFamily = true;
            _openGateParameter.FamilyEnabled = !Visita.FamiliaMorosa;
            IsFamilyDebitVisible = Visita.FamiliaMorosa;
        }

        /// <summary>
        /// Removes the first page in the main navigation stack whose runtime type equals `Page`
        /// exactly, so subclasses do not match. The loop must stop after removing, because
        /// `stackCount` was read beforehand and the stack has shrunk.
        /// </summary>
        public void RemovePage(Type Page)
        {
            int stackCount = Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Count;
            var navigationStack = Xamarin.Forms.Application.Current.MainPage.Navigation;

            if (stackCount > 0)
            {
                for (int i = 0; i < stackCount; i++)
                {
                    if (navigationStack.NavigationStack[i].GetType() == Page)
                    {
                        navigationStack.RemovePage(navigationStack.NavigationStack[i]);
                        break;
                    }
                }
            }

        }

    }
}
