/*
 * Signs the user in, either with the typed credentials or with a Facebook identity kept in local
 * storage. It stores the returned token and user data in app-wide state, the database and local
 * storage, then replaces the app's main page with a page chosen from the role read out of the
 * token. Each command runs an async void method, so the command returns at the method's first
 * await. Indicador is raised when a sign-in starts and lowered again once a result is known. Both
 * sign-in paths share a permissions check and a role switch, but they map the roles differently.
 */
using BridaLix.Helpers;
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Services;
using BridaLix.Views.Login;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix
{
    public class LoginPageViewModel : ObservableObject
    {
        /// <summary>
        /// The constructor reads _codigoFacebook, but LogInFacebook reads it again before using it,
        /// so the value read here is only a starting state.
        /// </summary>
        public LoginPageViewModel(INavigation navigation, IDialogService dialog, Page currentPage) : base()
        {
            Navigation = navigation;
            Dialog = dialog;
            CurrenPage = currentPage;
            Indicador = false;
            _codigoFacebook = App.LocalStringStorage.GetLocalData("FacebookUserCode");
            AppVersion = RutaBase.AppResidentVersion;
            LoginData = new LoginModel();
            LoginCommand = new Command(() => Login());
            LogInFacebookCommand = new Command(() => LogInFacebook());
            CreateBridalixAccountCommand = new Command(() => CreateBridalixAccount());
            NavigateToUnlinkDeviceCommand = new Command(() => NavigateToUnlinkDevice());
            NavigateToRecoveryPasswordCommand = new Command(() => NavigateToRecoveryPassword());
        }

        LoginModel _loginData;
        /// <summary>
        /// LogInFacebook sets this from App.Conexion.Conectado(false) when its request does not
        /// return 200.
        /// </summary>
        bool _noconexion;
        bool _indicador;
        string _codigoFacebook;
        string _appVersion;

        public bool Indicador
        {
            get
            {
                return _indicador;
            }
            set
            {
                SetProperty(ref _indicador, value);
            }
        }
        public bool Noconexion
        {
            get
            {
                return _noconexion;
            }
            set
            {
                SetProperty(ref _noconexion, value);
            }
        }
        public LoginModel LoginData
        {
            get
            {
                return _loginData;
            }

            set
            {
                SetProperty(ref _loginData, value);
            }
        }

        public Page CurrenPage { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }
        public ICommand NavigateToRecoveryPasswordCommand { get; set; }
        public ICommand NavigateToUnlinkDeviceCommand { get; set; }
        public ICommand LoginCommand { get; set; }
        public ICommand LogInFacebookCommand { get; set; }
        public ICommand CreateBridalixAccountCommand { get; set; }

        public string AppVersion
        {
            get
            {
                return _appVersion;
            }
            set
            {
                SetProperty(ref _appVersion, value);
            }
        }

        /// <summary>
        /// Replaces the whole navigation stack with a PanicPage wrapped in a new NavigationPage.
        /// </summary>
        public void test()
        {
           Application.Current.MainPage = new NavigationPage(new PanicPage());
        }

        public async void NavigateToRecoveryPassword()
        {
            await Navigation.PushModalAsync(new PassWordRecoverisPage());
        }

        /// <summary>
        /// Shows the device-unlink page as a modal over the login page. Login also pushes this page
        /// when the server reports that the account is bound to another device.
        /// </summary>
        public async void NavigateToUnlinkDevice()
        {
            await Navigation.PushModalAsync(new UnlinkDevicesPage());
        }

        /// <summary>
        /// Posts LoginData to Account/Login_V2_0_5 and branches first on the HTTP status. For a 200
        /// it then branches on the raw response text: two exact texts mean a bound device or a
        /// blocked account, and any other text counts as success if a LoginModel came back. On
        /// success, the permissions check runs first, and only then does the token's role pick the
        /// next page.
        /// </summary>
        public async void Login()
        {
            Indicador = true;

            // A device code must exist before the request. A missing DeviceCode object is replaced
            // by a new one, and an existing one with an empty or null code calls GenerarNuevoCode.
            // The same deviceCode is later sent again to RegisterDeviceLoginCode for roles 3 and
            // 4.
            if (App.DeviceLoginCode != null)
            {
                if (App.DeviceLoginCode.deviceCode == string.Empty || App.DeviceLoginCode.deviceCode == null || App.DeviceLoginCode.deviceCode == "")
                {
                    App.DeviceLoginCode.GenerarNuevoCode();
                }
            }
            else
            {
                App.DeviceLoginCode = new DeviceCode();
            }
            LoginData.DeviceLoginCode = App.DeviceLoginCode.deviceCode;
            HttpHelper<LoginModel> service = new HttpHelper<LoginModel>();
            // loginRes is the deserialized body. service.StatusServer is filled by this same call,
            // so the status checks below must come after this await.
            var loginRes = await service.PostServiceDataAsync("Account/Login_V2_0_5", LoginData);



            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // These exact strings are compared before loginRes is read. Any other text, even
                // on a refusal, falls through to the success branch.
                if (service.StatusServer.Content == "Dispositivo ligado")
                {
                    // The callback gets the user's choice: true pushes UnlinkDevicesPage and false
                    // does nothing. The indicator is cleared after the dialog call returns.
                    await Dialog.ShowMessageConfirm("Para iniciar sesión en otro dispositivo es necesario que su cuenta esté desligada", "Su cuenta está ligada a otro dispositivo (móvil)", "Desligar", "Cancelar", async (x) =>
                      {
                          if (x)
                          {
                              await Navigation.PushModalAsync(new UnlinkDevicesPage());
                          }
                      });
                    Indicador = false;
                }
                else if (service.StatusServer.Content == "Bloqueado")
                {
                    await Dialog.Message("Aviso", "Su cuenta ha sido bloqueada.");
                    Indicador = false;
                }
                else
                {

                    // A 200 with a null body shows the same wrong-credentials text as the 401
                    // branch.
                    if (loginRes != null)
                    {
                        var user = loginRes;
                        // The role comes from the token itself. It feeds the in-memory status, the
                        // database Token row and the page switch below.
                        var tipoRol = ObtainUserType.ObtainRole(user.Token);
                        // guardado de estatus.
                        App.LoginUserStatus.ExisteToken = true;
                        App.LoginUserStatus.UserType = tipoRol;
                        App.LoginUserStatus.TokenString = user.Token;
                        await App.Database.SaveTokenAsync(new Token() { token = user.Token, UserType = tipoRol });
                        // The boolean flag is turned into the text "1" or "0" so that it can be
                        // stored and then compared in the role 3 and 4 branch.
                        var userData = loginRes.UserData ? "1" : "0";
                        // The user name is stored in lower case under several local keys. The
                        // UserCredentials row below keeps LoginData.Usuario as typed, so "UserA"
                        // is saved as "usera" locally but as "UserA" there.
                        string userName = LoginData.Usuario.ToLower();
                        await App.LocalStringStorage.SaveLocalData("UsuarioAdminBridalix", userName);
                        await App.LocalStringStorage.SaveLocalData("PasswordAdminBridalix", LoginData.Password);
                        await App.LocalStringStorage.SaveLocalData("UsuarioResidente", userName);
                        await App.LocalStringStorage.SaveLocalData("UserData", userData);
                        await App.LocalStringStorage.LimpiarTodosRegistrosLocales();
                        Vibration.Vibrate(TimeSpan.FromSeconds(1));
                        Indicador = false;
                        var _userRepository = new UserRepository();
                        var _userCredentialsRepository = new CredentialsRepository();
                        // Name, last name, email and phone from the response go to UserRepository,
                        // while the typed user name and password go to CredentialsRepository.
                        _userRepository.SaveData(new UserFamilyModel() { Name = loginRes.Name, LastName = loginRes.LastName, Email = loginRes.Email, Phono = loginRes.Phono });
                        _userCredentialsRepository.SaveUserCrdentails(new UserCredentials() { Password = LoginData.Password, UserName = LoginData.Usuario });


                        // validacion de permisos
                        string Guide = App.LocalStringStorage.GetLocalData("UsuarioPermiso");
                        // If the stored UsuarioPermiso value differs from the typed user,
                        // PermissionsPage is pushed with 3 and the user name, and the role switch
                        // is skipped. For example, a stored "userB" and a typed "userA" push the
                        // page.
                        if (LoginData.Usuario != Guide)
                        {
                            await Navigation.PushModalAsync(new PermissionsPage(3, LoginData.Usuario));
                            return;
                        }

                        // navegacion a la pagina correspondiente del rol
                        switch (tipoRol)
                        {
                            // Roles 2 and 6 share the admin home page.
                            case 2:
                            case 6:
                                Application.Current.MainPage = new NavigationPage(new MainAdminPage2());
                                break;
                            // For roles 3 and 4 with UserData "1", the device code is registered
                            // first, and MainPage is shown only on a 200. A 0 status or any other
                            // failure shows a message and leaves the user on the current page.
                            // With "0", UserRegisterDataPage opens instead.
                            case 3:
                            case 4:

                                if (userData == "1")
                                {
                                    HttpHelper<LoginModel> service2 = new HttpHelper<LoginModel>();
                                    await service2.PostServiceDataAsync("Account/RegisterDeviceLoginCode", new LoginModel { DeviceLoginCode = App.DeviceLoginCode.deviceCode });
                                    if (service2.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                                    {
                                        Application.Current.MainPage = new NavigationPage(new MainPage());
                                    }
                                    else if (service2.StatusServer.StatusCode == 0)
                                    {
                                        await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                                    }
                                    else
                                    {
                                        await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
                                    }
                                }
                                else
                                {
                                    Application.Current.MainPage = new NavigationPage(new UserRegisterDataPage());
                                }
                                break;
                            case 5:
                                // Role 5 saves only the user name through SaveLocalData before the
                                // guard page opens.
                                SaveLocalData();
                                Application.Current.MainPage = new NavigationPage(new MainGuardPage());
                                break;
                            default:
                                // Any role not listed reopens a fresh LoginPage as the main page.
                                Application.Current.MainPage = new NavigationPage(new Views.Login.LoginPage());
                                break;
                        }
                    }
                    else
                    {
                        Indicador = false;
                        await Dialog.Message("Aviso", "Usuario o contraseña incorrecta.");
                    }
                }
            }
            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // The 401, 503 and 0 statuses each clear the indicator and show an error dialog.
                // 503 and 0 share the same text.
                Indicador = false;
                await Dialog.ShowMessage("Usuario o contraseña incorrecta.", "Aviso", Helpers.Enums.DialogType.Error);
            }
            else if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.ServiceUnavailable)
            {
                Indicador = false;
                await Dialog.ShowMessage("Problemas para conectarse con el servidor.", "Aviso", Helpers.Enums.DialogType.Error);
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                Indicador = false;
                await Dialog.ShowMessage("Problemas para conectarse con el servidor.", "Aviso", Helpers.Enums.DialogType.Error);
            }
            else
            {
                Indicador = false;
                await Dialog.ShowMessage("Ocurrió un error inesperado por favor inténtelo más tarde", "Aviso", Helpers.Enums.DialogType.Error);
            }
        }

        /// <summary>
        /// Saves a UserFamilyModel that carries only UserName, taken from LoginData.
        /// </summary>
        void SaveLocalData()
        {
            UserRepository _userRepository = new UserRepository();
            _userRepository.SaveData(new UserFamilyModel() { UserName = LoginData.Usuario });
        }

        /// <summary>
        /// With no FacebookUserCode stored, FacebookProfilePage is pushed. Otherwise the stored
        /// FacebookUserId is posted together with a SHA-256 hash of that id followed by a fixed
        /// key, the OneSignal id and the device code. The JSON answer is read as a Register, and
        /// its Estado picks the next step.
        /// </summary>
        public async void LogInFacebook()
        {
            Indicador = true;
            // This is read on every call, so a code saved after the page was built is still picked
            // up.
            _codigoFacebook = App.LocalStringStorage.GetLocalData("FacebookUserCode");
            if (_codigoFacebook == "" || _codigoFacebook == null)
            {
                await Navigation.PushAsync(new FacebookProfilePage());
            }
            else
            {
                HttpHelper<Token> service = new HttpHelper<Token>();
                string faceHash = App.LocalStringStorage.GetLocalData("FacebookUserId");
                string tokenTempKey = "FACEBOOK_USER_HASH_KEY_PLACEHOLDER";
                string FacebookUserIdHash = GenerarHash.GenerarHashSha256(faceHash + tokenTempKey);
                Token param = new Token() { FacebookUserId = faceHash, OneSignalId = App.Conexion.OneSignalId, FacebookUserIdHash = FacebookUserIdHash, DeviceLoginCode = App.DeviceLoginCode.deviceCode };

                var contentLoginFacebook = await service.PostServiceReturnJsonAsync("facebookLogin/tokenFacebook/", param);

                if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // The same raw text as in Login marks a bound device, but here it only shows a
                    // message and offers no unlink.
                    if (service.StatusServer.Content == "Dispositivo ligado")
                    {
                        await Dialog.Message("Aviso", "Dispositivo ligado");
                    }
                    else
                    {
                        Register registro = Newtonsoft.Json.JsonConvert.DeserializeObject<Register>(contentLoginFacebook);
                        // Estado 1 continues the sign-in, 2 pushes RegisterByFacebook and 3 pushes
                        // CodeSignIn, each with the Register object. Any other value does nothing.
                        switch (registro.Estado)
                        {
                            case 1:
                                // The token is accepted only when TokenBridalixHash equals the
                                // SHA-256 of the token followed by a second fixed key. An empty,
                                // null or mismatched token ends the method with no message.
                                if (registro.TokenBridalix != "" && registro.TokenBridalix != null)
                                {
                                    string tokenKey = "TOKEN_HASH_KEY_PLACEHOLDER";
                                    var TokenBridalixHash = GenerarHash.GenerarHashSha256(registro.TokenBridalix + tokenKey);
                                    if (registro.TokenBridalixHash == TokenBridalixHash)
                                    {
                                        var tipoRol = ObtainUserType.ObtainRole(registro.TokenBridalix);
                                        await App.Database.SaveTokenAsync(new Token() { token = registro.TokenBridalix, UserType = ObtainUserType.ObtainRole(registro.TokenBridalix) });
                                        App.LoginUserStatus.UserType = tipoRol;
                                        App.LoginUserStatus.TokenString = registro.TokenBridalix;
                                        App.LoginUserStatus.ExisteToken = true;
                                        await App.LocalStringStorage.LimpiarTodosRegistrosLocales();
                                        Vibration.Vibrate(TimeSpan.FromSeconds(1));
                                        Indicador = false;

                                        string WorkerGuide = App.LocalStringStorage.GetLocalData("UsuarioPermiso");
                                        // LoginData.Usuario is not set on this path, so the
                                        // comparison uses whatever the login form holds at this
                                        // point.
                                        if (LoginData.Usuario != WorkerGuide)
                                        {
                                            await Navigation.PushModalAsync(new PermissionsPage(3, LoginData.Usuario));
                                            return;
                                        }

                                        // navegacion a la pagina correspondiente del rol
                                        switch (tipoRol)
                                        {
                                            // The mapping differs from Login. Role 6 falls to the
                                            // default LoginPage, roles 3 and 4 open MainPage
                                            // without the UserData check or device registration,
                                            // and role 5 skips SaveLocalData.
                                            case 2:
                                                Application.Current.MainPage = new NavigationPage(new MainAdminPage2());
                                                break;
                                            case 3:
                                            case 4:
                                                Application.Current.MainPage = new NavigationPage(new MainPage());
                                                break;
                                            case 5:
                                                Application.Current.MainPage = new NavigationPage(new MainGuardPage());
                                                break;
                                            default:
                                                Application.Current.MainPage = new NavigationPage(new Views.Login.LoginPage());
                                                break;
                                        }

                                    }
                                }

                                break;
                            case 2:
                                await Navigation.PushAsync(new RegisterByFacebook(registro));
                                break;
                            case 3:
                                await Navigation.PushAsync(new CodeSignIn(registro));
                                break;
                        }
                    }
                }
                else
                {
                    // A non-200 answer only refreshes Noconexion; no message is shown here.
                    Noconexion = App.Conexion.Conectado(false);
                }
            }

            // This is reached on every path that neither returns early nor throws, including after
            // the FacebookProfilePage push.
            Indicador = false;
        }

        public async void CreateBridalixAccount()
        {
            Indicador = true;
            // The indicator stays up only while the push is awaited.
            await Navigation.PushAsync(new Views.Registro.RegisterPage());
            Indicador = false;
        }
    }
}
