/*
 * Drives the page that shows one registered visit, lets the guard pick a door and records the
 * visit's exit. The constructor fills a private OpenGateParameterModel from the visit, the access
 * record and the logged-in user's general config. Through SetUpDoors it then decides whether the
 * exit button and the door picker appear. ItemSelected overwrites the door in that shared
 * parameter when the picker changes. SetOutVisit posts the visit with EntradaSalida 2 and, on
 * success, opens AccessVisitReporPage with the same parameter object and removes this details page
 * from the main navigation stack.
 */
using BridaLix.Data;
using BridaLix.DependencyServices;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views;
using System;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class PhotoRegisterDetailsPageViewModel : ObservableObject
    {
        bool _indicator;
        public bool Indicator { get => _indicator; set { SetProperty(ref _indicator, value); } }

        bool _buttonVisible;
        public bool ButtonVisible { get => _buttonVisible; set { SetProperty(ref _buttonVisible, value); } }

        int _heightDoors;
        public int HeightDoors { get => _heightDoors; set { SetProperty(ref _heightDoors, value); } }

        public AccesosModel Accesos { get; set; }

        public VisitModel Visit { get; set; }

        bool _showDoor;
        public bool ShowDoor { get => _showDoor; set { SetProperty(ref _showDoor, value); } }

        System.Collections.Generic.List<ConfiguracionPuertasModel> _guardDoors;

        int _doorSelectedIndex;
        public int DoorSelectedIndex { get => _doorSelectedIndex; set { SetProperty(ref _doorSelectedIndex, value); } }

        public System.Collections.Generic.List<ConfiguracionPuertasModel> GuardDoors { get => _guardDoors; set { SetProperty(ref _guardDoors, value); } }

        /// <summary>
        /// Gate settings filled by the constructor, SetUpDoors and ItemSelected, and handed whole
        /// to AccessVisitReporPage once the exit is recorded.
        /// </summary>
        private OpenGateParameterModel _openGateParameter;

        public ICommand ItemSelectedCommand { get; set; }
        public ICommand SetOutVisitCommand { get; set; }

        public INavigation Navigation { get; set; }

        public IDialogService Dialog { get; set; }

        /// <summary>
        /// visit must not be null, since it is read right away; accesos may be null, which hides
        /// the exit button and leaves the door list empty.
        /// </summary>
        public PhotoRegisterDetailsPageViewModel(INavigation navigation, IDialogService dialogService, AccesosModel accesos = null, VisitModel visit = null)
        {
            this.Navigation = navigation;
            this.Dialog = dialogService;
            this.Accesos = accesos;
            this.Visit = visit;

            HeightDoors = 0;
            ShowDoor = false;

            _openGateParameter = new OpenGateParameterModel();
            GuardDoors = new System.Collections.Generic.List<ConfiguracionPuertasModel>();
            _openGateParameter.OpenUserDebitVisit = App.LoginUserStatus.configsGenerales.AbrirVisitasDeResidentesConAdeudo;

            // FamilyEnabled is the inverse of FamiliaMorosa.
            if (Visit.FamiliaMorosa)
            {
                _openGateParameter.FamilyEnabled = false;
            } else
            {
                _openGateParameter.FamilyEnabled = true;
            }

            _openGateParameter.RFID = Visit.RFID;

            ItemSelectedCommand = new Command(() => { ItemSelected(); });
            SetOutVisitCommand = new Command(() => { SetOutVisit(); });

            if (Accesos != null)
            {
                _openGateParameter.Identificator = Accesos.Identificador;
                // For TipoRegistro 5 or 3 the button depends on RFID: for example TipoRegistro 3
                // with an empty RFID hides the button and returns without calling SetUpDoors, so
                // Door is never set. Any other TipoRegistro always shows the button and loads the
                // doors.
                if (Visit.TipoRegistro == 5 || Visit.TipoRegistro == 3)
                {
                    if (!String.IsNullOrEmpty(Visit.RFID))
                    {
                        ButtonVisible = true;
                        SetUpDoors();
                        return;
                    }
                    else
                    {
                        ButtonVisible = false;
                    }
                    return;
                }
                
                ButtonVisible = true;
                SetUpDoors();
            }
            else
            { 
                ButtonVisible = false;
            }
        }

        /// <summary>
        /// Sets EntradaSalida to 2 locally before posting and restores the previous value when the
        /// server does not answer OK, so a retry can post again; a visit already exited stops at
        /// the guard below.
        /// </summary>
        public async void SetOutVisit()
        {
            if (Visit.EntradaSalida == 2)
            {
                await Dialog.ShowMessage("Esta visita ya registro su salida", "Aviso");
                return;
            }

            // The indicator is raised only after the guard, so the early return above never leaves
            // it on.
            Indicator = true;
            HttpHelper<VisitModel> service = new HttpHelper<VisitModel>();

            var previousEntradaSalida = Visit.EntradaSalida;
            Visit.EntradaSalida = 2;

            var respuesta = await service.PostServiceDataAsync("RegistroVisita/EditarESV_2_0_7", Visit);

            if (service.StatusServer.StatusCode != System.Net.HttpStatusCode.OK)
            {
                Visit.EntradaSalida = previousEntradaSalida;
            }

            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {                
                // Only an answer carrying an Error with ErrorCode 0 opens the report; an OK answer
                // with a null Error shows nothing and just clears the indicator.
                if (respuesta.Error != null)
                {
                    if (respuesta.Error.ErrorCode == 0)
                    {
                        // The details page is taken off the main stack once the report is pushed
                        // modally, so closing the report does not return to a visit that has left.
                        await Navigation.PushModalAsync(new AccessVisitReporPage(_openGateParameter));
                        RemovePage(typeof(PhotoRegisterDetailsPage));
                    } else
                    {
                        await Dialog.ShowMessage(respuesta.Error.Message, "Aviso");
                    }
                }
            } else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // SetOutVisit itself and ErrorToken are passed as callbacks, so CheckToken can
                // call back into this method or report a token failure by state number.
                App.Logout.CheckToken(SetOutVisit, ErrorToken);
            }
            else if ((int) service.StatusServer.StatusCode == 0)
            {
                // A status code of 0 means no HTTP status was received and is shown as a
                // connection problem.
                await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
            }
            else
            {
                await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
            }            

            // Reached on every path after the guard, including the Unauthorized one, where
            // CheckToken is not awaited.
            Indicator = false;
        }

        /// <summary>
        /// State 1 is shown as a connection problem and 2 as a failure to save; any other value
        /// shows nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    break;

                case 2:
                    await Dialog.ShowMessage("Error guardando comprobante por favor inténtelo más tarde", "Error");
                    break;
            }
        }

        /// <summary>
        /// Called from the door picker and assumes DoorSelectedIndex lies inside GuardDoors.
        /// AllowGuardRemoteOpen is true only when AperturaRemotaGuardia is exactly 1.
        /// </summary>
        public async void ItemSelected()
        {
            _openGateParameter.Door = GuardDoors[DoorSelectedIndex].NumeroPuerta;
            _openGateParameter.AllowGuardRemoteOpen = GuardDoors[DoorSelectedIndex].AperturaRemotaGuardia == 1 ? true : false;
        }

        /// <summary>
        /// Copies each kept entry into a new model, so Accesos.ConfiguracionPuertas itself is not
        /// changed. It is async void, so the constructor does not wait for the warning dialog.
        /// </summary>
        private async void SetUpDoors()
        {
            System.Collections.Generic.List<ConfiguracionPuertasModel> tmpData = new System.Collections.Generic.List<ConfiguracionPuertasModel>();
            foreach (var item in Accesos.ConfiguracionPuertas)
            {
                // Kept are doors with BotonGuardia 1 whose Nombre is not "E"; a Nombre of "P" is
                // copied as "PS", any other name unchanged.
                if (item.BotonGuardia == 1 && item.Nombre != "E")
                {
                    if (item.Nombre == "P")
                        tmpData.Add(new ConfiguracionPuertasModel() { Nombre = "PS", NumeroPuerta = item.NumeroPuerta, Descripcion = item.Descripcion, AperturaRemotaGuardia = item.AperturaRemotaGuardia, BotonGuardia = item.BotonGuardia });
                    else
                        tmpData.Add(new ConfiguracionPuertasModel() { Nombre = item.Nombre, NumeroPuerta = item.NumeroPuerta, Descripcion = item.Descripcion, AperturaRemotaGuardia = item.AperturaRemotaGuardia, BotonGuardia = item.BotonGuardia });
                }
            }

            // Two or more doors show the picker at height 160, with the first door as default
            // until ItemSelected runs; e.g. kept doors numbered 4 and 7 give Door 4.
            if (tmpData.Count > 1)
            {
                GuardDoors = tmpData;
                ShowDoor = true;
                HeightDoors = 160;

                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1 ? true : false;
            }            
            else if (tmpData.Count == 1)
            {
                // A single door is used directly; ShowDoor and HeightDoors keep the false and 0
                // set by the constructor, so no picker appears.
                GuardDoors = tmpData;
                _openGateParameter.Door = GuardDoors[0].NumeroPuerta;
                _openGateParameter.AllowGuardRemoteOpen = GuardDoors[0].AperturaRemotaGuardia == 1 ? true : false;
            }
            else
            {
                // With no doors, Door stays unset on the gate parameter and only a warning is
                // shown.
                await Dialog.ShowMessage("El mensaje de aviso no será enviado al residente, debido a que aún no se ha configurado ninguna puerta de acceso", "Aviso");
            }
        }

        /// <summary>
        /// Searches the stack of Application.Current.MainPage, which must be a NavigableElement,
        /// and removes only the first page whose exact runtime type equals Page; subclasses do not
        /// match, and an empty stack or no match changes nothing.
        /// </summary>
        public void RemovePage(Type Page)
        {
            var stack = ((NavigableElement)Application.Current.MainPage).Navigation.NavigationStack.Count;

            var navigation = ((NavigableElement)Application.Current.MainPage).Navigation;
            
            if (stack > 0)
            {
                for (int i = 0; i < stack; i++)
                {
                    if (navigation.NavigationStack[i].GetType() == Page)
                    {
                        navigation.RemovePage(navigation.NavigationStack[i]);
                        return;
                    }
                }
            }
        }
    }
}
