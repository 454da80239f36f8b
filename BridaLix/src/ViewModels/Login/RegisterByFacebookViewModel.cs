/*
 * Completes a registration that started with a Facebook sign-in. The constructor fills missing
 * names from locally stored profile values. Enviar checks the required fields and the accepted
 * conditions, adds the stored Facebook id, OneSignal id and device code, and posts the Register to
 * facebookLogin/Registro. On OK it stores the returned activation code and pushes the code page. A
 * lost connection shows the offline view, and any other status shows a generic message.
 */
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views.Login;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Login
{
    /// <summary>
    /// Completes an account from the Facebook profile: the server answers with the activation code
    /// that waits for the administration's approval.
    /// </summary>
    public class RegisterByFacebookViewModel : ObservableObject
    {
        Register _registro;
        bool _noconexion;
        bool _isConditionsAccepted;
        bool _indicador;

        public Register Registro { get => _registro; set => SetProperty(ref _registro, value); }
        public bool Noconexion { get => _noconexion; set => SetProperty(ref _noconexion, value); }
        public bool IsConditionsAccepted { get => _isConditionsAccepted; set => SetProperty(ref _isConditionsAccepted, value); }
        public bool Indicador { get => _indicador; set => SetProperty(ref _indicador, value); }

        public ICommand EnviarFormulario { get; set; }
        public ICommand LabelAceptTappedCommand { get; set; }
        public ICommand PliticaPrivacidadCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }
        public Page Pagina { get; set; }

        public RegisterByFacebookViewModel(INavigation navigation, IDialogService dialog, Register registro, Page pagina) : base(false)
        {
            Navigation = navigation;
            Dialog = dialog;
            Pagina = pagina;
            // A null registro gives an empty Register, so the name checks below and Enviar can
            // read its fields.
            Registro = registro ?? new Register();
            // The names come from the Facebook profile when the server did not send them.
            if (string.IsNullOrEmpty(Registro.Nombre))
            {
                Registro.Nombre = App.LocalStringStorage.GetLocalData("FacebookUserNombre");
            }
            if (string.IsNullOrEmpty(Registro.Apellidos))
            {
                Registro.Apellidos = App.LocalStringStorage.GetLocalData("FacebookUserApellido");
            }
            EnviarFormulario = new Command(() => Enviar());
            // Each tap flips acceptance, so a second tap withdraws it.
            LabelAceptTappedCommand = new Command(() => IsConditionsAccepted = !IsConditionsAccepted);
            // The address comes as the command parameter from the view.
            PliticaPrivacidadCommand = new Command<string>(async (url) => await Launcher.OpenAsync(url));
        }

        public async void Enviar()
        {
            // A blank or whitespace value in any of the six required fields stops the send with
            // one message. The fields are not marked one by one.
            if (string.IsNullOrWhiteSpace(Registro.Nombre) || string.IsNullOrWhiteSpace(Registro.Apellidos) ||
                string.IsNullOrWhiteSpace(Registro.Calle) || string.IsNullOrWhiteSpace(Registro.NumeroCasa) ||
                string.IsNullOrWhiteSpace(Registro.Correo) || string.IsNullOrWhiteSpace(Registro.TelefonoMovil))
            {
                await Dialog.ShowMessage("Favor de llenar los datos obligatorios", "Aviso");
                return;
            }
            if (!IsConditionsAccepted)
            {
                await Dialog.ShowMessage("Para continuar con el registro debe aceptar los términos de condiciones y las políticas de privacidad", "Aviso");
                return;
            }

            Indicador = true;
            Noconexion = false;
            // These values are read when the user taps send, not in the constructor, so they
            // reflect what is stored at that moment.
            Registro.FacebookUserId = App.LocalStringStorage.GetLocalData("FacebookUserId");
            Registro.OneSignalId = App.Conexion?.OneSignalId;
            Registro.DeviceLoginCode = App.DeviceLoginCode?.deviceCode;
            HttpHelper<Register> service = new HttpHelper<Register>();
            string json = await service.PostServiceReturnJsonAsync("facebookLogin/Registro", Registro);
            Indicador = false;

            // A missing status or code 0 means no HTTP answer. Only the offline view is set, with
            // no message.
            if (service.StatusServer == null || (int)service.StatusServer.StatusCode == 0)
            {
                Noconexion = true;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // The body is read as a Register. Its CodigoActivacion is saved under
                // CodigoRegistro, and the same object is given to the code page.
                Register respuesta = JsonConvert.DeserializeObject<Register>(json);
                await App.LocalStringStorage.SaveLocalData("CodigoRegistro", respuesta.CodigoActivacion);
                await Navigation.PushAsync(new CodeSignIn(respuesta));
            }
            else
            {
                // Any other status gets one generic message, and the form keeps its values for
                // another try.
                await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
            }
        }
    }
}
