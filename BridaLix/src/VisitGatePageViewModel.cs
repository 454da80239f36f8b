/*
 * Drives a page where a guard opens or registers passage through up to four doors, for the RFID
 * and access record passed in through AccessParameters. The constructor turns each of the four
 * door configurations into a Puerta value, where "D" means the door is hidden. ConfigDoors then
 * lays out the visible doors as two pairs, 1 with 2 and 3 with 4, across two grid columns. Each
 * GateN command decides whether to ask for remote opening, sets LoadMessagge and passes the door
 * number to OpenGate. OpenGate posts to "PanelAccesos/AbrirPuerta", shows the outcome and closes
 * the modal page on success.
 */
using System;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class VisitGatePageViewModel : ObservableObject
    {
        private bool _noContent;

        private bool _isLoading;

        private bool _moroso;

        private AccesosModel _accesos;





        private string _rFID;



        private string _puerta1;

        private string _puerta2;

        private string _puerta3;

        private string _puerta4;



        private int door1Column;
        private int door2Column;
        private int door3Column;
        private int door4Column;

        private bool door1Visble;
        private bool door2Visble;
        private bool door3Visble;
        private bool door4Visble;

        private int door1ColumnSpam;
        private int door2ColumnSpam;
        private int door3ColumnSpam;
        private int door4ColumnSpam;

        private string loadMessagge;
        /// <summary>
        /// Kept after construction because each GateN method reads AbrirResidenteMoroso and Moroso
        /// from it when a door is tapped.
        /// </summary>
        AccessParameters _accessParameters;
        private bool _showMorosoMessage;
        public bool ShowMorosoMessage
        {
            get => _showMorosoMessage;
            set => SetProperty(ref _showMorosoMessage, value);
        }

        public string LoadMessagge
        {
            get { return loadMessagge; }
            set { SetProperty(ref loadMessagge, value); }
        }
        public string RFID
        {
            get => _rFID;
            set => SetProperty(ref _rFID, value);
        }


        public bool NoContent
        {
            get => _noContent;
            set => SetProperty(ref _noContent, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }


        public string Puerta1
        {
            get => _puerta1;
            set => SetProperty(ref _puerta1, value);
        }
        public string Puerta2
        {
            get => _puerta2;
            set => SetProperty(ref _puerta2, value);
        }
        public string Puerta3
        {
            get => _puerta3;
            set => SetProperty(ref _puerta3, value);
        }
        public string Puerta4
        {
            get => _puerta4;
            set => SetProperty(ref _puerta4, value);
        }

        public int Door1Column
        {
            get => door1Column;
            set => SetProperty(ref door1Column, value);
        }
        public int Door2Column
        {
            get => door2Column;
            set => SetProperty(ref door2Column, value);
        }
        public int Door3Column
        {
            get => door3Column;
            set => SetProperty(ref door3Column, value);
        }
        public int Door4Column
        {
            get => door4Column;
            set => SetProperty(ref door4Column, value);
        }

        public bool Door1Visble
        {
            get => door1Visble;
            set => SetProperty(ref door1Visble, value);
        }
        public bool Door2Visble
        {
            get => door2Visble;
            set => SetProperty(ref door2Visble, value);
        }
        public bool Door3Visble
        {
            get => door3Visble;
            set => SetProperty(ref door3Visble, value);
        }
        public bool Door4Visble
        {
            get => door4Visble;
            set => SetProperty(ref door4Visble, value);
        }

        public int Door1ColumnSpam
        {
            get => door1ColumnSpam;
            set => SetProperty(ref door1ColumnSpam, value);
        }
        public int Door2ColumnSpam
        {
            get => door2ColumnSpam;
            set => SetProperty(ref door2ColumnSpam, value);
        }
        public int Door3ColumnSpam
        {
            get => door3ColumnSpam;
            set => SetProperty(ref door3ColumnSpam, value);
        }
        public int Door4ColumnSpam
        {
            get => door4ColumnSpam;
            set => SetProperty(ref door4ColumnSpam, value);
        }

        public AccesosModel Accesos
        {
            get => _accesos;
            set => SetProperty(ref _accesos, value);
        }



        public IDialogService _DialogService { get; set; }

        public INavigation Navigation { get; set; }
        public ICommand Gate1Cammand { get; set; }
        public ICommand Gate2Cammand { get; set; }
        public ICommand Gate3Cammand { get; set; }
        public ICommand Gate4Cammand { get; set; }
        public ICommand BackPageCommand { get; set; }

        public VisitGatePageViewModel(AccessParameters accessParameters, IDialogService dialogService, INavigation navigation)
        {
            _accessParameters = accessParameters;
            RFID = _accessParameters.RFID;
            Accesos = _accessParameters.Accesos;
            Navigation = navigation;
            _DialogService = dialogService;
            NoContent = false;
            IsLoading = false;
            // The warning about an overdue resident is shown when Moroso is true and hidden when
            // it is false.
            ShowMorosoMessage = accessParameters.Moroso ? true : false;

            // The constructor indexes ConfiguracionPuertas[0] through [3], so the access record
            // must carry at least four door configurations. A door whose BotonGuardia is not 1
            // gets "D" and is hidden by ConfigDoors.
            if (Accesos.ConfiguracionPuertas[0].BotonGuardia == 1)
            {
                var tipoAcceso = Accesos.ConfiguracionPuertas[0].Nombre;
                // Nombre "D" stays "D". "E" becomes "D" when UsoEntrada is true, and "S" becomes
                // "D" when UsoSalida is true; otherwise the name is kept. Any other name passes
                // through unchanged. For example, Nombre "E" with UsoEntrada false gives "E", so
                // the door is shown.
                Puerta1 = tipoAcceso == "D" ? "D" :
                    tipoAcceso == "E" ? _accessParameters.UsoEntrada ? "D" : tipoAcceso : tipoAcceso == "S" ? _accessParameters.UsoSalida ? "D" : tipoAcceso : tipoAcceso;
            }
            else
                Puerta1 = "D";

            // Puerta2, Puerta3 and Puerta4 repeat the Puerta1 rule on configurations 1, 2 and 3.
            if (Accesos.ConfiguracionPuertas[1].BotonGuardia == 1)
            {
                var tipoAcceso = Accesos.ConfiguracionPuertas[1].Nombre;
                Puerta2 = tipoAcceso == "D" ? "D" :
                   tipoAcceso == "E" ? _accessParameters.UsoEntrada ? "D" : tipoAcceso : tipoAcceso == "S" ? _accessParameters.UsoSalida ? "D" : tipoAcceso : tipoAcceso;
            }
            else
                Puerta2 = "D";

            if (Accesos.ConfiguracionPuertas[2].BotonGuardia == 1)
            {
                var tipoAcceso = Accesos.ConfiguracionPuertas[2].Nombre;
                Puerta3 = tipoAcceso == "D" ? "D" :
                   tipoAcceso == "E" ? _accessParameters.UsoEntrada ? "D" : tipoAcceso : tipoAcceso == "S" ? _accessParameters.UsoSalida ? "D" : tipoAcceso : tipoAcceso;
            }
            else
                Puerta3 = "D";
            if (Accesos.ConfiguracionPuertas[3].BotonGuardia == 1)
            {
                var tipoAcceso = Accesos.ConfiguracionPuertas[3].Nombre;
                Puerta4 = tipoAcceso == "D" ? "D" :
                  tipoAcceso == "E" ? _accessParameters.UsoEntrada ? "D" : tipoAcceso : tipoAcceso == "S" ? _accessParameters.UsoSalida ? "D" : tipoAcceso : tipoAcceso;
            }
            else
                Puerta4 = "D";



            Gate1Cammand = new Command(() => Gate1());
            Gate2Cammand = new Command(() => Gate2());
            Gate3Cammand = new Command(() => Gate3());
            Gate4Cammand = new Command(() => Gate4());
            BackPageCommand = new Command(() => BackPage());

            // Runs after all four Puerta values are set, because the layout of each door depends
            // on its partner's value.
            ConfigDoors();

        }

        /// <summary>
        /// For each pair, a visible first door sits in column 0 and spans both columns when its
        /// partner is hidden. A visible second door moves to column 0 with span 2 when its partner
        /// is hidden; otherwise it takes column 1 with span 1. Hidden doors get span 1, and hidden
        /// second doors keep column 1.
        /// </summary>
        public void ConfigDoors()
        {
            Door1Column = 0;
            if (Puerta1 != "D")
            {
                Door1Visble = true;
                // Example: Puerta1 "E" and Puerta2 "D" give Door1 visible at column 0 with span 2,
                // and Door2 hidden at column 1.
                Door1ColumnSpam = Puerta2 != "D" ? 1 : 2;
            }
            else
            {
                Door1Visble = false;
                Door1ColumnSpam = 1;
            }
            Door3Column = 0;
            if (Puerta3 != "D")
            {
                Door3Visble = true;
                Door3ColumnSpam = Puerta4 != "D" ? 1 : 2;
            }
            else
            {
                Door3Visble = false;
                Door3ColumnSpam = 1;

            }

            if (Puerta2 != "D")
            {
                Door2Visble = true;
                // Example: Puerta1 "D" and Puerta2 "S" give Door2 at column 0 with span 2, filling
                // the space left by the hidden door 1.
                Door2Column = Puerta1 != "D" ? 1 : 0;
                Door2ColumnSpam = Puerta1 != "D" ? 1 : 2;
            }
            else
            {
                Door2Visble = false;
                Door2ColumnSpam = 1;
                Door2Column = 1;
            }
            // Door 4 follows the same rule against door 3 that door 2 follows against door 1.
            if (Puerta4 != "D")
            {
                Door4Visble = true;
                Door4Column = Puerta3 != "D" ? 1 : 0;
                Door4ColumnSpam = Puerta3 != "D" ? 1 : 2;
            }
            else
            {

                Door4Visble = false;
                Door4ColumnSpam = 1;
                Door4Column = 1;

            }

        }

        /// <summary>
        /// Sends the "ClosePage" message with an empty string before popping the modal page;
        /// OpenGate repeats this sequence when a request succeeds.
        /// </summary>
        private async void BackPage()
        {
            MessagingCenter.Send(this, "ClosePage", "");
            await Navigation.PopModalAsync();
        }

        private void Gate1()
        {
            // Remote opening is requested only when this door's AperturaRemotaGuardia equals
            // BtnGuardState.Enabled and, unless AbrirResidenteMoroso is true, Moroso is false.
            // Example: enabled door, AbrirResidenteMoroso false, Moroso true gives false, so the
            // text is "Registrando".
            bool remoteGateAppOpen = Accesos.ConfiguracionPuertas[0].AperturaRemotaGuardia == (int)BridaLixConstants.BtnGuardState.Enabled;
            // When AbrirResidenteMoroso is true, Moroso is not consulted and the door's own
            // setting decides.
            if (!_accessParameters.AbrirResidenteMoroso && remoteGateAppOpen)
            {
                remoteGateAppOpen = _accessParameters.Moroso ? false : true;
            }
            // LoadMessagge is set before OpenGate sets IsLoading, so it already holds the matching
            // text when loading starts.
            if (remoteGateAppOpen)
                LoadMessagge = "Abriendo";
            else
                LoadMessagge = "Registrando";

            OpenGate(Accesos.ConfiguracionPuertas[0].NumeroPuerta, remoteGateAppOpen);

        }
        private void Gate2()
        {
            // Gate2, Gate3 and Gate4 repeat Gate1's rule on configurations 1, 2 and 3; only the
            // index differs.
            bool remoteGateAppOpen = Accesos.ConfiguracionPuertas[1].AperturaRemotaGuardia == (int)BridaLixConstants.BtnGuardState.Enabled;
            if (!_accessParameters.AbrirResidenteMoroso && remoteGateAppOpen)
            {
                remoteGateAppOpen = _accessParameters.Moroso ? false : true;
            }
            if (remoteGateAppOpen)
                LoadMessagge = "Abriendo";
            else
                LoadMessagge = "Registrando";

            OpenGate(Accesos.ConfiguracionPuertas[1].NumeroPuerta, remoteGateAppOpen);

        }
        private void Gate3()
        {
            bool remoteGateAppOpen = Accesos.ConfiguracionPuertas[2].AperturaRemotaGuardia == (int)BridaLixConstants.BtnGuardState.Enabled;
            if (!_accessParameters.AbrirResidenteMoroso && remoteGateAppOpen)
            {
                remoteGateAppOpen = _accessParameters.Moroso ? false : true;
            }
            if (remoteGateAppOpen)
                LoadMessagge = "Abriendo";
            else
                LoadMessagge = "Registrando";

            OpenGate(Accesos.ConfiguracionPuertas[2].NumeroPuerta, remoteGateAppOpen);

        }
        private void Gate4()
        {
            bool remoteGateAppOpen = Accesos.ConfiguracionPuertas[3].AperturaRemotaGuardia == (int)BridaLixConstants.BtnGuardState.Enabled;
            if (!_accessParameters.AbrirResidenteMoroso && remoteGateAppOpen)
            {
                remoteGateAppOpen = _accessParameters.Moroso ? false : true;
            }
            if (remoteGateAppOpen)
                LoadMessagge = "Abriendo";
            else
                LoadMessagge = "Registrando";

            OpenGate(Accesos.ConfiguracionPuertas[3].NumeroPuerta, remoteGateAppOpen);

        }

        /// <summary>
        /// Declared async void, so the GateN callers cannot await it. IsLoading is set at the start
        /// and cleared at the end on every status path, including after a logout.
        /// </summary>
        private async void OpenGate(int gate, bool aperturaRemota)
        {
            var serviceAccesos = new HttpHelper<AccessDoorModel>();

            IsLoading = true;
            // Puerta carries the door number as text, so door 3 is sent as "3". Identificador
            // comes from the access record and Rfid from the value given at construction.
            AccessDoorModel request = new AccessDoorModel
            {
                Identificador = Accesos.Identificador,
                Puerta = gate.ToString(),
                Rfid = RFID,
                AperturaRemota = aperturaRemota
            };

            var estado = await serviceAccesos.PostServiceDataAsync("PanelAccesos/AbrirPuerta", request);

            if (serviceAccesos.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                


                // Monitoreo only adds a confirmation dialog; it does not decide whether the page
                // closes.
                if (estado.Monitoreo)
                {
                    await _DialogService.ShowMessage("Visita registrada correctamente", "Aviso");
                }


                // When remote opening was requested, a true Bandera in the reply keeps the page
                // open with a communication warning. Otherwise, and for every request without
                // remote opening, the page sends ClosePage and pops itself.
                if (aperturaRemota)
                {
                    if (estado.Bandera)
                    {
                        await _DialogService.ShowMessage("No fue posible establecer comunicación con el panel de control de acceso, por favor utilice otro método de apertura", "Aviso");
                    }
                    else
                    {
                        MessagingCenter.Send<VisitGatePageViewModel, string>(this, "ClosePage", "");
                        await Navigation.PopModalAsync();

                    }

                }
                else
                {
                    MessagingCenter.Send<VisitGatePageViewModel, string>(this, "ClosePage", "");
                    await Navigation.PopModalAsync();
                }
            }
            else if (serviceAccesos.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A 401 is handed to App.Logout with this page's Navigation, and no dialog is
                // shown here.
                App.Logout.LogOut(Navigation, null);

            }
            else if (serviceAccesos.StatusServer.StatusCode == 0)
            {
                // A status code of 0 is reported as a connection problem; any other status falls
                // to the generic error below.
                await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
            }
            else
            {
                await _DialogService.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Error");

            }
            IsLoading = false;

        }

    }
}
