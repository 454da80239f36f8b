/*
 * Validates the resident registration form and posts it to Account/Registro. Each Show...Error
 * flag drives one error label. RevisarUsuario and RevisarContrasena run on their own when the user
 * name or password field loses focus, and RevisarCampos runs every check before a send.
 * EnviarFormulario sends only when all checks pass and the conditions are accepted. On OK it saves
 * the user name and activation code and opens the code page modally. On 409 it marks the user name
 * as taken. The MessagingCenter message RevisarCamposRegistro tells the page which case occurred.
 */
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views.Registro;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Registro
{
    /// <summary>
    /// Creates a resident account. The server answers with the activation code the administration
    /// approves; a taken user name is reported back to the page.
    /// </summary>
    public class RegisterPageViewModel : ObservableObject
    {
        #region Fields
        /// <summary>
        /// One Register instance is bound to the form and filled in place by the entries; the
        /// checks read its fields directly.
        /// </summary>
        Register _registro;
        bool _indicador;
        bool _noconexion;
        bool _isConditionsAccepted;
        bool _showNameError;
        bool _showLastNameError;
        /// <summary>
        /// Set only by a 409 answer; nothing in this class clears it again.
        /// </summary>
        bool _showUserAlreadyExistError;
        bool _showUserBlankSpaceError;
        bool _showUserLengtError;
        bool _showUserNameError;
        bool _showStreetError;
        bool _showHouseNumber;
        bool _showEmailError;
        bool _showEmailIncorrectFormat;
        bool _showCellPhoneError;
        bool _showPassBlankSpaceError;
        bool _showPassLengtError;
        bool _showPassError;
        bool _showPassConfirmNotEqual;
        bool _showPassConfirmError;
        #endregion

        #region Properties
        public Register Registro { get => _registro; set => SetProperty(ref _registro, value); }
        public bool Indicador { get => _indicador; set => SetProperty(ref _indicador, value); }
        public bool Noconexion { get => _noconexion; set => SetProperty(ref _noconexion, value); }
        public bool IsConditionsAccepted { get => _isConditionsAccepted; set => SetProperty(ref _isConditionsAccepted, value); }
        public bool ShowNameError { get => _showNameError; set => SetProperty(ref _showNameError, value); }
        public bool ShowLastNameError { get => _showLastNameError; set => SetProperty(ref _showLastNameError, value); }
        public bool ShowUserAlreadyExistError { get => _showUserAlreadyExistError; set => SetProperty(ref _showUserAlreadyExistError, value); }
        public bool ShowUserBlankSpaceError { get => _showUserBlankSpaceError; set => SetProperty(ref _showUserBlankSpaceError, value); }
        public bool ShowUserLengtError { get => _showUserLengtError; set => SetProperty(ref _showUserLengtError, value); }
        public bool ShowUserNameError { get => _showUserNameError; set => SetProperty(ref _showUserNameError, value); }
        public bool ShowStreetError { get => _showStreetError; set => SetProperty(ref _showStreetError, value); }
        public bool ShowHouseNumber { get => _showHouseNumber; set => SetProperty(ref _showHouseNumber, value); }
        public bool ShowEmailError { get => _showEmailError; set => SetProperty(ref _showEmailError, value); }
        public bool ShowEmailIncorrectFormat { get => _showEmailIncorrectFormat; set => SetProperty(ref _showEmailIncorrectFormat, value); }
        public bool ShowCellPhoneError { get => _showCellPhoneError; set => SetProperty(ref _showCellPhoneError, value); }
        public bool ShowPassBlankSpaceError { get => _showPassBlankSpaceError; set => SetProperty(ref _showPassBlankSpaceError, value); }
        public bool ShowPassLengtError { get => _showPassLengtError; set => SetProperty(ref _showPassLengtError, value); }
        public bool ShowPassError { get => _showPassError; set => SetProperty(ref _showPassError, value); }
        public bool ShowPassConfirmNotEqual { get => _showPassConfirmNotEqual; set => SetProperty(ref _showPassConfirmNotEqual, value); }
        public bool ShowPassConfirmError { get => _showPassConfirmError; set => SetProperty(ref _showPassConfirmError, value); }

        public ICommand UserNameLostFocusCommand { get; set; }
        public ICommand PassLostFocusCommand { get; set; }
        public ICommand LabelAceptTappedCommand { get; set; }
        public ICommand PliticaPrivacidadCommand { get; set; }
        public ICommand EnviarFormularioCommand { get; set; }

        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }
        public Page Pagina { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// base(false): this view model does not follow culture changes.
        /// </summary>
        public RegisterPageViewModel(INavigation navigation, IDialogService dialog, Page pagina) : base(false)
        {
            Navigation = navigation;
            Dialog = dialog;
            Pagina = pagina;
            // Starts empty, so every check flags its field until the user types.
            Registro = new Register();
            UserNameLostFocusCommand = new Command(() => RevisarUsuario());
            PassLostFocusCommand = new Command(() => RevisarContrasena());
            LabelAceptTappedCommand = new Command(() => IsConditionsAccepted = !IsConditionsAccepted);
            PliticaPrivacidadCommand = new Command<string>(async (url) => await Launcher.OpenAsync(url));
            EnviarFormularioCommand = new Command(() => EnviarFormulario());
        }
        #endregion

        #region Methods
        bool RevisarUsuario()
        {
            // Example: " john" is not blank but contains a space, so only the blank-space flag is
            // set. "ana" sets only the length flag, because its trimmed length 3 is under 6.
            string usuario = Registro.Username;
            ShowUserNameError = string.IsNullOrWhiteSpace(usuario);
            // The two later checks read usuario only when it is not blank, which also keeps them
            // from touching a null name.
            ShowUserBlankSpaceError = !ShowUserNameError && usuario.Contains(" ");
            ShowUserLengtError = !ShowUserNameError && usuario.Trim().Length < 6;
            return !ShowUserNameError && !ShowUserBlankSpaceError && !ShowUserLengtError;
        }

        bool RevisarContrasena()
        {
            // Unlike the user name, the password is checked with IsNullOrEmpty and its untrimmed
            // length. Six spaces count as not empty, so that password fails only the space check.
            string cont = Registro.Cont;
            ShowPassError = string.IsNullOrEmpty(cont);
            ShowPassBlankSpaceError = !ShowPassError && cont.Contains(" ");
            ShowPassLengtError = !ShowPassError && cont.Length < 6;
            ShowPassConfirmError = string.IsNullOrEmpty(Registro.Confirmar);
            // A mismatch is reported only when both fields are filled, so an empty confirmation
            // shows only its own error. For example, "secret1" and "secret2" set only this flag.
            ShowPassConfirmNotEqual = !ShowPassError && !ShowPassConfirmError && cont != Registro.Confirmar;
            return !ShowPassError && !ShowPassBlankSpaceError && !ShowPassLengtError && !ShowPassConfirmError && !ShowPassConfirmNotEqual;
        }

        bool RevisarCampos()
        {
            // Every flag is computed before returning, so all invalid fields are marked at once,
            // not just the first.
            ShowNameError = string.IsNullOrWhiteSpace(Registro.Nombre);
            ShowLastNameError = string.IsNullOrWhiteSpace(Registro.Apellidos);
            ShowStreetError = string.IsNullOrWhiteSpace(Registro.Calle);
            ShowHouseNumber = string.IsNullOrWhiteSpace(Registro.NumeroCasa);
            ShowEmailError = string.IsNullOrWhiteSpace(Registro.Correo);
            // The format check only looks for an @ anywhere in the text, so "a@" passes.
            ShowEmailIncorrectFormat = !ShowEmailError && !Registro.Correo.Contains("@");
            ShowCellPhoneError = string.IsNullOrWhiteSpace(Registro.TelefonoMovil);
            // Both checks are stored in locals before the && chain, so short-circuiting cannot
            // skip their flags when an earlier field fails.
            bool usuario = RevisarUsuario();
            bool contrasena = RevisarContrasena();
            return usuario && contrasena && !ShowNameError && !ShowLastNameError && !ShowStreetError && !ShowHouseNumber
                && !ShowEmailError && !ShowEmailIncorrectFormat && !ShowCellPhoneError;
        }

        public async void EnviarFormulario()
        {
            if (!RevisarCampos())
            {
                // The empty payload marks a plain validation failure; the 409 branch sends
                // UsuarioRepetido instead.
                MessagingCenter.Send<RegisterPageViewModel, string>(this, "RevisarCamposRegistro", "");
                await Dialog.ShowMessage("Favor de llenar los datos obligatorios", "Aviso");
                return;
            }
            if (!IsConditionsAccepted)
            {
                await Dialog.ShowMessage("Para continuar con el registro debe aceptar los términos de condiciones y las políticas de privacidad", "Aviso");
                return;
            }

            // The indicator covers only the network call; validation messages appear before it is
            // turned on.
            Indicador = true;
            Noconexion = false;
            // The user name that is posted, stored and shown is the trimmed form.
            Registro.Username = Registro.Username.Trim();
            // DeviceLoginCode is null when App.DeviceLoginCode is unset; the post still goes out.
            Registro.DeviceLoginCode = App.DeviceLoginCode?.deviceCode;
            HttpHelper<Register> service = new HttpHelper<Register>();
            string json = await service.PostServiceReturnJsonAsync("Account/Registro", Registro);
            Indicador = false;

            // A missing status or code 0 means no HTTP answer. Besides the offline view, the user
            // also gets a connection message.
            if (service.StatusServer == null || (int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
                await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // The body is read only for its CodigoActivacion; the user name stored and shown
                // is the one that was sent.
                Register respuesta = JsonConvert.DeserializeObject<Register>(json);
                await App.LocalStringStorage.SaveLocalData("UsuarioRegistro", Registro.Username);
                await App.LocalStringStorage.SaveLocalData("CodigoRegistro", respuesta.CodigoActivacion);
                // The code page is pushed modally, over the form page.
                await Navigation.PushModalAsync(new RegisterPageCode(Registro.Username, respuesta.CodigoActivacion));
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Conflict)
            {
                // The user name is taken: the page marks the name it holds now.
                ShowUserAlreadyExistError = true;
                // The UsuarioRepetido payload lets the page listener tell this case apart from the
                // empty payload of a failed validation.
                MessagingCenter.Send<RegisterPageViewModel, string>(this, "RevisarCamposRegistro", "UsuarioRepetido");
            }
            else
            {
                // Any other status leaves the form unchanged and shows one generic message.
                await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
            }
        }
        #endregion
    }
}
