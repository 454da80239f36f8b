/*
 * Builds the bound state for a page that shows one scanned QR visit and registers its use. The
 * constructor takes the visit and access settings, fills the display properties and builds the
 * door list, family fields and visit-type picker. `VerifyQr` posts a registration record and, on
 * success, opens the gate report page with `_openGateParameter`. That shared object is filled in
 * step by step: the constructor sets the RFID, identifier and debt setting, `SetUpDoors` or
 * `ItemSelected` sets the door, and `SetUpFamily` or the "SetFamily" message sets the family flag.
 * `_openGateParameter` is created before any of these writers run.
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
    /// <summary>
    /// View-model for the QR visit details page; it raises change notifications through
    /// `SetProperty` from `ObservableObject`.
    /// </summary>
    public class QrDetailsPageViewModel : ObservableObject
    {
        private bool _hasFamily;
        /// <summary>
        /// Use limit shown for the QR. The constructor caps it at 1 for visits of type 2 and
        /// otherwise copies `NumeroMaximoUsos`.
        /// </summary>
        public int QrMaxUses
        {
            get => _qrMaxUses;
            set
            {
                SetProperty(ref _qrMaxUses, value);
            }
        }
        /// <summary>
        /// Remaining entries shown on the page, copied from `Visita.EntradasRestantes` in the
        /// constructor.
        /// </summary>
        public int InPuts
        {
            get => _inPuts;
            set
            {
                SetProperty(ref _inPuts, value);
            }
        }
        /// <summary>
        /// Remaining exits shown on the page, copied from `Visita.SalidasRestantes` in the
        /// constructor.
        /// </summary>
        public int OutPuts
        {
            get => _outPuts;
            set
            {
                SetProperty(ref _outPuts, value);
            }
        }
        public bool ShowQrUse
        {
            get => _showQrUse;
            set
            {
                SetProperty(ref _showQrUse, value);
            }
        }
        public bool ShowBadState
        {
            get => _showBadState;
            set
            {
                SetProperty(ref _showBadState, value);
            }
        }
        public bool NoConexion
        {
            get => _noConexion;
            set
            {
                SetProperty(ref _noConexion, value);
            }
        }
        /// <summary>
        /// Index into `GuardDoors`. `ItemSelected` reads it, so it must be within the list's bounds
        /// whenever that command runs.
        /// </summary>
        public int DoorSelectedIndex
        {
            get => _doorSelectedIndex;
            set
            {
                SetProperty(ref _doorSelectedIndex, value);
            }
        }
        /// <summary>
        /// True only when more than one guard door exists, so a single door is chosen without
        /// showing a picker.
        /// </summary>
        public bool ShowDoor
        {
            get => _showDoor;
            set
            {
                SetProperty(ref _showDoor, value);
            }
        }
        /// <summary>
        /// Height given to the door area: 180 when there are several doors, 0 otherwise.
        /// </summary>
        public int HeightDoors
        {
            get => _heightDoors;
            set => SetProperty(ref _heightDoors, value);
        }
        /// <summary>
        /// Shows the family-debt warning. `SetUpFamily` sets it from the visit, and the "SetFamily"
        /// handler sets it from the chosen family and the debt setting.
        /// </summary>
        public bool IsFamilyDebitVisible
        {
            get => _isFamilyDebitVisible;
            set => SetProperty(ref _isFamilyDebitVisible, value);
        }
        public string FamilyAddress
        {
            get { return _familyAddress; }
            set
            {
                SetProperty(ref _familyAddress , value);
            }
        }
        public string FamilyName
        {
            get { return _familyName; }
            set
            {
                SetProperty(ref _familyName, value);
            }
        }
        public bool HasFamily
        {
            get { return _hasFamily; }
            set { SetProperty(ref _hasFamily,value);  }
        }
        public bool ShowItems
        {
            get => _showItems;
            set => SetProperty(ref _showItems, value);
        }
        public bool Indicator
        {
            get => _indicator;
            set { SetProperty(ref _indicator, value); }
        }
        /// <summary>
        /// Index into `VisitTypes`. `VerifyQr` sends `VisitTypes[TypeVisitSelectIndex].Id`, so
        /// index 1 sends Id 2.
        /// </summary>
        public int TypeVisitSelectIndex
        {
            get => _typeVisitSelectIndex;
            set => SetProperty(ref _typeVisitSelectIndex, value);
        }
        public List<GenericPickerData> VisitTypes
        {
            get => _visitTypes;
            set => SetProperty(ref _visitTypes, value);
        }
        public VisitModel Visita
        {
            get => _visita;
            set { SetProperty(ref _visita, value); }
        }
        public Command VerifyQrCommand { get; set; }
        public AccesosModel Acceso { get; set; }
        public List<ConfiguracionPuertasModel> GuardDoors
        {
            get => _guardDoors;
            set => SetProperty(ref _guardDoors, value);
        }

        /// <summary>
        /// Family chosen through the search page. While it is null, `VerifyQr` falls back to the
        /// visit's own family and resident ids.
        /// </summary>
        private FamilyModel _family;
        private VisitModel _visita;
        private string _familyName;
        private string _familyAddress;
        private bool _isFamilyDebitVisible;
        /// <summary>
        /// Name code of the selected door. "E" maps to a QR entry and "S" to a QR exit; anything
        /// else, including "PE", maps to Unknown.
        /// </summary>
        private string _ioAccess;
        private bool _showDoor;
        private int _heightDoors;
        private List<ConfiguracionPuertasModel> _guardDoors;
        private int _doorSelectedIndex;
        /// <summary>
        /// Door checked in `VerifyQr` against the remaining entry and exit counts.
        /// </summary>
        private ConfiguracionPuertasModel _selectedDoor;
        /// <summary>
        /// Parameters handed to `AccessVisitReporPage` after a successful registration.
        /// </summary>
        private OpenGateParameterModel _openGateParameter;
        private bool _showItems;
        private bool _indicator;
        private List<GenericPickerData> _visitTypes;
        private int _typeVisitSelectIndex;
        private bool _noConexion;
        private bool _showBadState;
        private bool _showQrUse;
        private int _inPuts;
        private int _outPuts;
        private int _qrMaxUses;
        public INavigation Navigation { get; set; }
        public IConfigService Config { get; set; }
        public IDialogService Dialog { get; set; }
        public ICommand SearchFamilyCommand { get; set; }
        public ICommand ChangeFamilyCommand { get; set; }
        public ICommand ItemSelectedCommand { get; set; }
        public ICommand ReconectarCommand { get; set; }
        /// <summary>
        /// Stores the dependencies and resets the display flags. It then caps transport visits,
        /// subscribes to messages and runs the three setup steps.
        /// </summary>
        public QrDetailsPageViewModel(INavigation navigation, IDialogService dialog, IConfigService config, VisitModel visit,AccesosModel acceso):base(false){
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


            // The user status supplies the general setting that decides whether visits of
            // residents with debt may still open the gate.
            LoginStatus status = Config.GetUserStatus();
            _openGateParameter.RFID = Visita.RFID;
            _openGateParameter.Identificator = Acceso.Identificador;
            _openGateParameter.OpenUserDebitVisit = status.configsGenerales.AbrirVisitasDeResidentesConAdeudo;
            VerifyQrCommand = new Command(() => VerifyQr());
            SearchFamilyCommand = new Command(() => SearchFamily());
            ChangeFamilyCommand = new Command(() => ChangeFamily());
            ItemSelectedCommand = new Command(() => ItemSelected());

            // Receives the family picked on the search page as JSON and replaces the family data
            // taken from the visit. The debt warning appears only when the setting forbids opening
            // with debt and the family is not `Habilitado`.
            MessagingCenter.Subscribe<SerachFamilyPageViewModel, string>(this, "SetFamily", (sender,arg) =>
            {
                LoginStatus userStatus = Config.GetUserStatus();
                _family = JsonConvert.DeserializeObject<FamilyModel>(arg);
                HasFamily = true;
                FamilyName = _family.FamilyName;
                FamilyAddress = _family.Address;
                _openGateParameter.FamilyEnabled = _family.Habilitado;
                if (!userStatus.configsGenerales.AbrirVisitasDeResidentesConAdeudo)
                    IsFamilyDebitVisible = _family.Habilitado ? false : true;                
                else
                    IsFamilyDebitVisible = false;                
            });
            // When the gate page sends "ClosePage", this page's stack returns to its root without
            // animation.
            MessagingCenter.Subscribe<VisitGatePageViewModel, string>(this, "ClosePage",async (sender, arg) =>
            {
                await Navigation.PopToRootAsync(false);
            });
            // Visits of type 2 with more than one use become single-use, and the shared `Visita`
            // object itself is changed. For example, `NumeroMaximoUsos` 5, `EntradasRestantes` 3
            // and `SalidasRestantes` 0 become 1, 1 and 0.
            if (Visita.TipoVisita == 2 && Visita.NumeroMaximoUsos > 1)
            {
                QrMaxUses = 1;
                Visita.NumeroMaximoUsos = 1;
                Visita.EntradasRestantes = Visita.EntradasRestantes > 1 ? 1 : Visita.EntradasRestantes;
                Visita.SalidasRestantes = Visita.SalidasRestantes > 1 ? 1 : Visita.SalidasRestantes;
            }
            else
                QrMaxUses = Visita.NumeroMaximoUsos;
            //Set Up Values
            SetUpDoors();
            // Runs after `SetUpDoors`. `SetUpDoors` is async void, so its "no doors" dialog is not
            // awaited, and family and visit-type setup continue right away.
            SetUpFamily();
            SetUpTypeVisit();
            
        }
        /// <summary>
        /// Reloads the family display and debt flags from the visit, discarding any family chosen
        /// through the search page.
        /// </summary>
        public void Reconectar()
        {
            SetUpFamily();
        }
        /// <summary>
        /// Registers one QR use with the server and opens the gate report page on success. It is
        /// async void, so every failure is reported through `Dialog` inside the method, and the
        /// busy `Indicator` is cleared on each exit path.
        /// </summary>
        public async void VerifyQr()
        {
            try
            {
                Indicator = true;
                HttpHelper<VisitModel> service = new HttpHelper<VisitModel>();
                // Stops before any checks or network calls if the visit has no name.
                if (!DataValidation())
                {
                    Indicator = false;
                    await Dialog.ShowMessage("Recuerde que el campo nombre es obligatorio", "Faltan datos");
                    return;
                }
                // Blocks the request when the selected door's direction has no uses left. A door
                // named "PE" passes both checks.
                if (_selectedDoor.Nombre == "E" && Visita.EntradasRestantes == 0)
                {
                    await Dialog.ShowMessage("Se ha agotado el número de usos de entrada del código QR. Informe al visitante que necesita una nueva invitación", "Aviso");
                }
                else if (_selectedDoor.Nombre == "S" && Visita.SalidasRestantes == 0)
                {
                    await Dialog.ShowMessage("Se ha agotado el número de usos de salida del código QR. Informe al visitante que necesita una nueva invitación ", "Aviso");
                }
                else
                {
                    // Turns the selected door's direction into the entry/exit code sent in
                    // `EntradaSalida`.
                    int entrdaSalida = 0;
                    if (_ioAccess == "E")
                        entrdaSalida = (int)DataEntryType.EntryForQR;
                    else if (_ioAccess == "S")
                        entrdaSalida = (int)DataEntryType.OutgoingForQR;
                    else
                        entrdaSalida = (int)DataEntryType.Unknown;
                    // The record copies the visit's fields, takes the family and resident from
                    // `_family` when one was chosen, and takes the visit type from the picker. It
                    // is always sent as a QR registration with QR identification.
                    VisitModel resul = await service.PostServiceDataAsync
                    ("RegistroVisita/RegistroV_2_0_7",
                        new VisitModel
                        {
                            Name = Visita.Name,
                            VisitasProgramadasId = Visita.Id,
                            Color = Visita.Color,
                            Placas = Visita.Placas,
                            Description = Visita.Description,
                            Fecha = Visita.Fecha,
                            Vehiculo = Visita.Vehiculo,
                            FamiliaId = _family?.FamilyId ?? Visita.FamiliaId,
                            ResidenteId = _family?.ResidenteId ?? Visita.ResidenteId,
                            TipoRegistro = (int)Helpers.Enums.TiposRegistro.Qr,
                            TipoVisita = VisitTypes[TypeVisitSelectIndex].Id,
                            TipoIdentificacion = (int)IdentificationType.QR,
                            Identificacion = ".",
                            EntradaSalida = entrdaSalida
                        });
                    // An HTTP OK can still carry an application error. Only a null `Error` or an
                    // `ErrorCode` of 0 counts as success.
                    if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        if (resul.Error == null || resul.Error.ErrorCode == 0)
                        {
                            await Navigation.PushModalAsync(new AccessVisitReporPage(_openGateParameter));
                        }
                        else
                        {
                            await Dialog.ShowMessage(resul.Error.Message, "Aviso");
                        }
                    }
                    else if ((int)service.StatusServer.StatusCode == 0)
                    {
                        await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
                    }
                    else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        // On 401, this method is passed to `App.Logout.CheckToken` as one callback
                        // and `ErrorToken` as the other.
                        App.Logout.CheckToken(VerifyQr, ErrorToken);
                    }
                    else
                    {
                        await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
                    }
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
        /// Shows a message for the no-network and other-error states. Any other state shows
        /// nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case (int)HttpState.NoNetwork :
                    await Dialog.ShowMessage("Por favor verifique que tenga conexión a Internet", "Aviso");
                    break;
                case (int)HttpState.Other:
                    await Dialog.ShowMessage("Ha surgido un error inesperado, por favor inténtelo más tarde", "Aviso");
                    break;
            }
        }
        /// <summary>
        /// Only the visit name is required; every other field may be empty.
        /// </summary>
        bool DataValidation()
        {
            bool isValid = true;
            if (string.IsNullOrEmpty(Visita.Name))
            {
                isValid = false;
            }
            return isValid;
        }
        /// <summary>
        /// Applies the picker's current door to the selected door, the gate parameters and the
        /// entry/exit direction, in the same way as the default applied in `SetUpDoors`.
        /// </summary>
        public void ItemSelected()
        {
            _selectedDoor = GuardDoors[DoorSelectedIndex];
            _openGateParameter.Door = GuardDoors[DoorSelectedIndex].NumeroPuerta;
            // Remote opening by the guard is allowed only when the door's setting equals
            // `Selections.Yes`.
            _openGateParameter.AllowGuardRemoteOpen = GuardDoors[DoorSelectedIndex].AperturaRemotaGuardia == (int)Selections.Yes ? true : false;
            _ioAccess = GuardDoors[DoorSelectedIndex].Nombre;
        }
        /// <summary>
        /// Opens the family search. The chosen family comes back through the "SetFamily" message,
        /// not as a return value.
        /// </summary>
        public async void SearchFamily()
        {
            await Navigation.PushModalAsync(new SearchFamilyPage());
        }
        /// <summary>
        /// Does the same as `SearchFamily`, opening a new search page whose result arrives through
        /// "SetFamily".
        /// </summary>
        public async void ChangeFamily()
        {
             await Navigation.PushModalAsync(new SearchFamilyPage());
        }
        /// <summary>
        /// Keeps only doors with `BotonGuardia` equal to 1 and copies them into new objects,
        /// renaming "P" to "PE". With two or more doors it shows the picker and defaults to the
        /// first one. With exactly one it selects that door silently. With none it leaves
        /// `GuardDoors` and the selection unset and only shows a warning.
        /// </summary>
        private async void SetUpDoors()
        {
            List<ConfiguracionPuertasModel> list = new List<ConfiguracionPuertasModel>();
            foreach (var item in Acceso.ConfiguracionPuertas)
            {
                if (item.BotonGuardia == 1)
                {
                    if(item.Nombre == "P")
                    {
                        list.Add(new ConfiguracionPuertasModel
                        {
                            Nombre = "PE",
                            NumeroPuerta = item.NumeroPuerta,
                            Descripcion = item.Descripcion,
                            AperturaRemotaGuardia = item.AperturaRemotaGuardia,
                            BotonGuardia = item.BotonGuardia
                        });
                    }
                    else
                    {
                        list.Add(new ConfiguracionPuertasModel
                        {
                            Nombre = item.Nombre,
                            NumeroPuerta = item.NumeroPuerta,
                            Descripcion = item.Descripcion,
                            AperturaRemotaGuardia = item.AperturaRemotaGuardia,
                            BotonGuardia = item.BotonGuardia
                        });
                    }
                }
            }
            // For example, three guard doors give a picker 180 high with index 0 applied as the
            // current door.
            if (list.Count > 1)
            {
                GuardDoors = list;
                HeightDoors = 180;
                ShowDoor = true;
                _selectedDoor = GuardDoors[0];
                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == (int)Selections.Yes ? true : false;
                _ioAccess = GuardDoors[0].Nombre;
            }
            else if (list.Count == 1)
            {
                HeightDoors = 0;
                ShowDoor = false;
                GuardDoors = list;
                _selectedDoor = GuardDoors[0];
                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == (int)Selections.Yes ? true : false;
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
        /// Fills the family display from the visit. Here the debt warning and `FamilyEnabled`
        /// follow `FamiliaMorosa` directly, with the debt-opening setting not consulted.
        /// </summary>
        void SetUpFamily()
        {
            ShowItems = true;
            FamilyName = Visita.ApellidosFamilia;
            FamilyAddress = Visita.Direccion;
            HasFamily = true;
            _openGateParameter.FamilyEnabled = !Visita.FamiliaMorosa;
            IsFamilyDebitVisible = Visita.FamiliaMorosa;
        }
        /// <summary>
        /// Offers two visit types: "Visita Normal" with Id 0 at index 0 and "Transporte" with Id 2
        /// at index 1. A visit type of 1 selects index 0 and 2 selects index 1. Any other value
        /// leaves the index as it was, which is 0 unless it was set before.
        /// </summary>
        void SetUpTypeVisit()
        {
            List<GenericPickerData> visitTypes = new List<GenericPickerData>();
            visitTypes.Add(new GenericPickerData
            {
                Id = 0,
                Value = "Visita Normal"
            });
            visitTypes.Add(new GenericPickerData
            {
                Id = 2,
                Value = "Transporte"
            });
            VisitTypes = visitTypes;
            if (Visita.TipoVisita == 1)
            { 
                TypeVisitSelectIndex = 0;
            }
            else if (Visita.TipoVisita == 2)
            {
                TypeVisitSelectIndex = 1;
            }
        }
        /// <summary>
        /// Removes the first page of exactly the given type from the application's main navigation
        /// stack, not from this view-model's `Navigation`. The loop stops after one removal, so the
        /// shifted stack is never indexed again.
        /// </summary>
        public void RemovePage(Type Page)
        {
            int pagesCount = Application.Current.MainPage.Navigation.NavigationStack.Count;

            var currentNavigation = Application.Current.MainPage.Navigation;

            if (pagesCount > 0)
            {
                for (int x = 0; x < pagesCount; x++)
                {
                    if (currentNavigation.NavigationStack[x].GetType() == Page)
                    {
                        currentNavigation.RemovePage(currentNavigation.NavigationStack[x]);
                        break;
                    }
                }
            }
        }
    }
}
