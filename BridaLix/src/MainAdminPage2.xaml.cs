/*
 * Hosts the resident web portal in a WebView and signs the user into it by calling JavaScript
 * functions on the loaded page: login, setOnesignalId, verificarOneSignalId and cerrarSesion. The
 * constructor sets up push notifications. For user types 2 and 6 it attaches the navigation
 * handlers and loads the server root. WebViewNavigated then moves the `state` field between
 * NoEntro, Entro and CambiarInterfaz according to the URL that loaded. A 20-second timer shows the
 * no-connection panel if the page is still stuck at the root. GetMultiAccount fills the list
 * behind btnChangeAccount_Clicked, which swaps the stored token and closes the web session so the
 * login flow runs again for the chosen account.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Helpers;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Net;
using BridaLix.Models;
using Newtonsoft.Json;
using System.Timers;
using BridaLix.Views.Login;
using BridaLix.Services;
using BridaLix.DependencyServices;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BridaLix.Repositories;
using System.Net.NetworkInformation;
using OneSignalSDK.Xamarin;
using System.Security.Cryptography;
using ZXing.Net.Mobile.Forms;
using ZXing;
using System.Security.Principal;
using BridaLix.Resx;
using BridaLix.Views;
using System.IdentityModel.Tokens.Jwt;
using Enums = BridaLix.Helpers.Enums;
namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainAdminPage2 : ContentPage
    {
        /// <summary>
        /// Last list returned by GetMultiAccount. btnChangeAccount_Clicked matches the chosen
        /// action-sheet text against each Direccion here, so the list is null until the first
        /// successful fetch.
        /// </summary>
        public List<MulticuentasModel> Multicuentas { get; set; }
        public DialogService Dialog { get; set; }
        /// <summary>
        /// Set by WebViewNavigated. It stays empty until the first navigation completes, and
        /// tiempoDeEspera reads that empty value as "nothing has loaded".
        /// </summary>
        private string currentUrl = "";
        /// <summary>
        /// Counts automatic login attempts made on the login page. With a stored token, passing 10
        /// attempts forces a logout and resets the count.
        /// </summary>
        private int contadorDeIntentosLogin = 0;
        private Enums.LoginState state = Enums.LoginState.NoEntro;
        /// <summary>
        /// Sent as the argument of the page's setOnesignalId and verificarOneSignalId calls.
        /// </summary>
        private string oneSignal = "";
        /// <summary>
        /// Holds the src attribute of the codigoQR image. It is reset before each read, so a page
        /// without the image ends in the error alert.
        /// </summary>
        private string existeQr = "";
        /// <summary>
        /// Set by the first Navigating event, so the loading timer is started from there only once.
        /// </summary>
        private bool webViewActivado = false;
        /// <summary>
        /// Becomes true after the first pass through the login-page branch. Before that, a login
        /// page with no stored credentials logs out at once, and an empty URL counts as a timeout.
        /// </summary>
        private bool primeraCarga = false;
        /// <summary>
        /// Read once at construction and sent as the fourth "~" field of every login call.
        /// </summary>
        private string deviceLoginCode = App.LocalStringStorage.GetLocalData("DeviceCode");
        private string imagenDescargada = "";
        private bool entro = false;
        /// <summary>
        /// When true, LogoutWebView keeps the stored token and does not replace the app root with
        /// LoginPage.
        /// </summary>
        private bool reLog = false;
        /// <summary>
        /// False while a timeout check may still be started. tiempoDeEspera sets it to true on each
        /// tick, and Refrescar_OnClicked sets it back to false.
        /// </summary>
        private bool esperandoTimer;
        /// <summary>
        /// Action-sheet entries: "Agregar nueva cuenta", then "Editar lista", then the Direccion of
        /// each account that is not current.
        /// </summary>
        private string[] _accounts;
        private NotifyRepository _notifyRepository;
        private NotifyBadgeRepository _badgeRepository;
        /// <summary>
        /// 20000 ms, so 20 seconds. System.Timers raises Elapsed off the UI thread, which is why
        /// tiempoDeEspera marshals its UI changes to the main thread.
        /// </summary>
        private Timer timer = new Timer(20000);
        #region Funcionalidad principal
        public MainAdminPage2()
        {
            InitializeComponent();
            Dialog = new DialogService();
            state = Enums.LoginState.NoEntro;
            _notifyRepository = new NotifyRepository();
            _badgeRepository = new NotifyBadgeRepository();
            App.CurrentStringPage = BridaLix.Helpers.AppPages.MainPage;
            // Both calls come after InitializeComponent because CreacionWebView uses the
            // XAML-defined Navegador and the repositories are already in place.
            InitNotifications();
            CreacionWebView();
        }
        /// <summary>
        /// Hides the WebView while the login page loads, so the automatic login is not shown to the
        /// user. Any URL other than the root or the login page hides the no-connection panel.
        /// </summary>
        private void WebViewNavigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url == RutaBase.rutaServidorBridalix + "Account/Login")
            {
                Navegador.IsVisible = false;
            }
            else if (e.Url != RutaBase.rutaServidorBridalix)
            {
                NoconexionMain.IsVisible = false;
            }
            // Only the first navigation starts the timeout. Later timeouts are started from
            // WebViewNavigated or Refrescar_OnClicked.
            if (!webViewActivado)
            {
                IndicadorMainPage.IsRunning = true;
                MedirTiempo();
                webViewActivado = true;
            }
        }
        private async void WebViewNavigated(object sender, WebNavigatedEventArgs e)
        {
            currentUrl = e.Url;
            if (currentUrl != "")
            {
                // On the login page, before any login has happened, credentials are tried in this
                // order: the stored token (user types 2 and 6 only), then the stored username and
                // password, then FacebookUserId. Each login argument is "~"-joined: identifier,
                // secret, a mode number (3 token, 1 username, 2 FacebookUserId), the device code,
                // and 2.
                if (currentUrl == RutaBase.rutaServidorBridalix + "Account/Login" &&
                    state == Enums.LoginState.NoEntro)
                {
                    btnBack.IsEnabled = false;
                    IndicadorMainPage.IsRunning = true;
                    var clave = App.LocalStringStorage.GetLocalData("UsuarioAdminBridalix");
                    var password = App.LocalStringStorage.GetLocalData("PasswordAdminBridalix");
                    var facebookUserId = App.LocalStringStorage.GetLocalData("FacebookUserId");
                    var token = App.Database.GetToken();
                    var tokenStr = token.token;
                    contadorDeIntentosLogin++;
                    if (tokenStr != null && (App.LoginUserStatus.UserType == 2 || App.LoginUserStatus.UserType == 6))
                    {
                        #region Se inicia session por el APP
                        string key = "YOUR_TOKEN_LOGIN_KEY";
                        // The secret is the SHA-256 of the token followed by a fixed key, written
                        // as 64 uppercase hex characters, so the server can recompute it from the
                        // same two inputs.
                        string password2 = GenerarHashSha256(tokenStr + key);
                        Navegador.Eval("setOnesignalId('" + oneSignal + "')");
                        Navegador.Eval("login('" + tokenStr + "~" + password2 + "~3~" + deviceLoginCode + "~2')");
                        #endregion
                    }
                    else if (clave != null && password != null)
                    {
                        #region Se inicia session por la WEB
                        // User-typed values sit inside a single-quoted JavaScript literal, so
                        // quotes and backslashes are escaped. For example, O'Neil becomes O\'Neil.
                        Navegador.Eval("login('" + EscaparJs(clave) + "~" + EscaparJs(password) + "~1~" + deviceLoginCode + "~2')");
                        #endregion
                    }
                    else if (facebookUserId != null)
                    {
                        #region Se inicia session por HUELLA/FACEBOOKID
                        string key = "YOUR_FACEBOOK_LOGIN_KEY";
                        // The secret here is the MD5 of the id followed by a fixed key, written as
                        // 32 lowercase hex characters.
                        string password3 = GetMD5Code(facebookUserId + key);
                        Navegador.Eval("setOnesignalId('" + oneSignal + "')");
                        Navegador.Eval("login('" + facebookUserId + "~" + password3 + "~2~" + deviceLoginCode + "~2')");
                        #endregion
                    }
                    else if (!primeraCarga)
                    {
                        await LogoutWebView();
                    }
                    // With a stored token, the eleventh pass through this branch resets the
                    // counter and logs out. Repeated failed automatic logins therefore end at the
                    // login screen.
                    if (contadorDeIntentosLogin > 10 && App.Database.Token != null)
                    {
                        try
                        {
                            contadorDeIntentosLogin = 0;
                            await LogoutWebView();
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    primeraCarga = true;
                }
                else if (state == Enums.LoginState.CambiarInterfaz && currentUrl == RutaBase.rutaServidorBridalix + "Account/Login")
                {
                    Application.Current.MainPage = new NavigationPage(new MainPage());
                }
                else if (state == Enums.LoginState.Entro && currentUrl == RutaBase.rutaServidorBridalix + "Account/Login")
                {
                    await LogoutWebView();
                }
                else if (state == Enums.LoginState.Entro && currentUrl.Contains(RutaBase.rutaServidorBridalix + "Account/Login?ReturnUrl"))
                {
                    await LogoutWebView();
                }
                else if (currentUrl.Contains("ResidenteGate"))
                {
                    IndicadorMainPage.IsRunning = true;
                    Navegador.IsVisible = true;
                    state = Enums.LoginState.Entro;
                    Navegador.Eval("verificarOneSignalId('" + oneSignal + "')");
                }


                // Sharing is enabled only on the two QR invitation pages.
                if (currentUrl.Contains("VisitasProgramadas/CodigoQR"))
                {
                    btnShare.IsEnabled = true;
                }
                else if (currentUrl.Contains("VisitasProgramadas/EmpleadoCodigoQR"))
                {
                    btnShare.IsEnabled = true;
                }
                else
                {
                    btnShare.IsEnabled = false;
                }
                // The back button follows the WebView history, except on login pages and at the
                // root, where it stays disabled so the user cannot go back to pages from before
                // login.
                if (!currentUrl.Contains("Account/Login"))
                {
                    btnBack.IsEnabled = Navegador.CanGoBack;
                }
                if (e.Url == RutaBase.rutaServidorBridalix)
                {
                    btnBack.IsEnabled = false;
                }
                btnForward.IsEnabled = Navegador.CanGoForward;
                btnRefresh.IsEnabled = true;
                IndicadorMainPage.IsRunning = false;
                // After the first load, ResidenteGate is the landing page, so back stays disabled
                // there.
                if (currentUrl.Contains("ResidenteGate") && primeraCarga)
                {
                    btnBack.IsEnabled = false;
                }
                // Still being at the root means no redirect has happened yet, so a new timeout
                // check starts if none is pending.
                if (!esperandoTimer && currentUrl == RutaBase.rutaServidorBridalix)
                {
                    MedirTiempo();
                }
                else
                {
                    NoconexionMain.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// The action-sheet answer is compared by its text: the two fixed labels first, then each
        /// account's Direccion. Choosing the current account, or cancelling, does nothing.
        /// </summary>
        private async void btnChangeAccount_Clicked(object sender, EventArgs e)
        {
            var action = await Dialog.ShowActionSheet("Mis cuentas", AppResources.Cancel, null, _accounts);
            if (action == "Agregar nueva cuenta")
            {
                await Navigation.PushAsync(new Views.UserProfile.MyPlacesPage());
            }
            else if (action == "Editar lista")
            {
                await Navigation.PushAsync(new Views.UserProfile.MyPlacesEditList());
            }
            else
            {
                foreach (var multicuenta in Multicuentas)
                {
                    if (multicuenta.Direccion == action)
                    {
                        if (multicuenta.CuentaActual == false)
                        {

                            // Sends the account's IdentityUserId with the device code. On 200 with
                            // no error, Data holds a LoginModel in JSON form that carries the new
                            // account's token.
                            HttpHelper<LoginModel> service = new HttpHelper<LoginModel>();
                            var body = new LoginModel
                            {
                                Usuario = multicuenta.IdentityUserId,
                                DeviceLoginCode = App.DeviceLoginCode.deviceCode
                            };
                            DataModel data = await service.PostServiceDataModelAsync("Account/CambiarCuenta", body);
                            switch (service.StatusServer.StatusCode)
                            {
                                case HttpStatusCode.OK:
                                    if (data.Error == false)
                                    {
                                        //Guardamos los datos del login y el token      
                                        LoginModel loginRes = JsonConvert.DeserializeObject<LoginModel>(data.Data.ToString());
                                        // The role comes from the new token and decides below
                                        // whether this page stays in use.
                                        int myRole = ObtainUserType.ObtainRole(loginRes.Token);
                                        App.LoginUserStatus.ExisteToken = true;
                                        App.LoginUserStatus.UserType = myRole;
                                        App.LoginUserStatus.TokenString = loginRes.Token;

                                        await App.Database.SaveTokenAsync(new Token
                                        {
                                            token = loginRes.Token,
                                            UserType = myRole
                                        });
                                        var userData = loginRes.UserData ? "1" : "0";
                                        await App.LocalStringStorage.SaveLocalData("UsuarioAdminBridalix", multicuenta.Usuario);
                                        await App.LocalStringStorage.SaveLocalData("UsuarioPermiso", "Y");
                                        await App.LocalStringStorage.SaveLocalData("UsuarioResidente", multicuenta.Usuario);
                                        await App.LocalStringStorage.SaveLocalData("UserData", userData);

                                        await App.LocalStringStorage.LimpiarTodosRegistrosLocales();
                                        UserRepository _userRepository = new UserRepository();
                                        _userRepository.SaveData(new UserFamilyModel
                                        {
                                            Name = loginRes.Name,
                                            LastName = loginRes.LastName,
                                            Email = loginRes.Email,
                                            Phono = loginRes.Phono
                                        });
                                        // The badge repository is recreated and seeded with the
                                        // date of this account's last notification. If the account
                                        // has none, the date is set to now and both counters are
                                        // set to 0.
                                        var lastNotify = _notifyRepository.GetLastNotify(multicuenta.Usuario);
                                        _badgeRepository = new NotifyBadgeRepository();
                                        if (_badgeRepository.NotifyData == null)
                                        {
                                            _badgeRepository.NotifyData = new NotifyBadgeModel();
                                        }
                                        if (lastNotify != null)
                                        {
                                            _badgeRepository.NotifyData.LastMessageDate = lastNotify.When;
                                        }
                                        else
                                        {
                                            _badgeRepository.NotifyData.LastMessageDate = DateTime.Now;
                                            _badgeRepository.NotifyData.MessegeNoViewCount = 0;
                                            _badgeRepository.NotifyData.MessegeViewCount = 0;
                                        }
                                        _badgeRepository.UpdateLastDate();

                                        // Roles 2 and 6 stay on this page: the chosen account is
                                        // marked current and the state returns to NoEntro, so the
                                        // next login page logs in automatically with the new
                                        // token. Roles 3 and 4 set CambiarInterfaz. Any other role
                                        // leaves the state as it was.
                                        switch (myRole)
                                        {
                                            case 2:
                                            case 6:
                                                foreach (var multicuenta2 in Multicuentas)
                                                {
                                                    if (multicuenta2 == multicuenta)
                                                    {
                                                        multicuenta2.CuentaActual = true;
                                                    }
                                                    else
                                                    {
                                                        multicuenta2.CuentaActual = false;
                                                    }
                                                }
                                                state = Enums.LoginState.NoEntro;
                                                break;
                                            case 3:
                                            case 4:
                                                state = Enums.LoginState.CambiarInterfaz;
                                                break;
                                        }

                                        // Clearing cookies and calling cerrarSesion ends the old
                                        // web session. The next login page to load is then handled
                                        // by WebViewNavigated according to the new state.
                                        Navegador.Cookies = null;
                                        Navegador.Eval("cerrarSesion()");
                                        // Refreshes the list so the newly current account drops
                                        // out. Returning here stops the loop over Multicuentas,
                                        // which GetMultiAccount may replace.
                                        GetMultiAccount();
                                        return;
                                    }
                                    else
                                    {
                                        await Dialog.ShowMessage(data.Message, "Aviso");
                                    }
                                    break;
                                case HttpStatusCode.BadRequest:
                                case HttpStatusCode.NotFound:
                                case HttpStatusCode.Ambiguous:
                                case HttpStatusCode.InternalServerError:
                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disables back until the next Navigated event recomputes it from CanGoBack. The spinner
        /// is stopped in WebViewNavigated.
        /// </summary>
        private void IrAtras_OnClicked(object sender, EventArgs e)
        {
            IndicadorMainPage.IsRunning = true;
            if (Navegador.CanGoBack)
            {
                Navegador.GoBack();
                btnBack.IsEnabled = false;
            }
        }

        private void IrAdelante_OnClicked(object sender, EventArgs e)
        {
            IndicadorMainPage.IsRunning = true;
            if (Navegador.CanGoForward)
            {
                Navegador.GoForward();
                btnForward.IsEnabled = false;
            }
        }

        /// <summary>
        /// Reads the QR image src from the page, but only on the QR pages, and passes it to the
        /// platform share service.
        /// </summary>
        private async void Compartir_OnClickedAsync(object sender, EventArgs e)
        {
            btnShare.IsEnabled = false;
            IndicadorMainPage.IsRunning = true;
            await Task.Delay(50);
            existeQr = "";
            if (currentUrl.Contains("VisitasProgramadas/CodigoQR") || currentUrl.Contains("VisitasProgramadas/EmpleadoCodigoQR"))
            {
                existeQr = await Navegador.EvaluateJavaScriptAsync("document.getElementById('codigoQR').getAttribute('src')");
            }

            if (!string.IsNullOrEmpty(existeQr))
            {
                #region Configurando permisos para la Foto e imágen

                var permiso = PermissionStatus.Unknown;
                // iOS checks the Photos permission. Android is treated as granted without a check.
                // Any other platform stays Unknown and falls into the request branch, which
                // requests nothing for it.
                if (Device.RuntimePlatform == "iOS")
                {
                    permiso = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    permiso = PermissionStatus.Granted;
                }
                if (permiso == PermissionStatus.Granted)
                {
                    await DependencyService.Get<IShareRender>().Show("Title", "Message", existeQr);
                }
                else
                {
                    // After asking for permission, nothing is shared. The user has to tap share
                    // again.
                    await DisplayAlert("Atención", "BridaLix necesita tener permisos para acceder a la memoria para compartir o guardar la invitación", "OK");
                    if (Device.RuntimePlatform == "iOS")
                    {
                        await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                    }
                    else if (Device.RuntimePlatform == "Android")
                    {
                        await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                    }
                }
                #endregion
            }
            else
            {
                await DisplayAlert("Información", "BridaLix no puede obtener la invitación, Código [ 302 ]", "OK");
            }
            // Button and spinner come back after 2.5 seconds, whatever the outcome.
            await Task.Delay(2500);
            btnShare.IsEnabled = true;
            IndicadorMainPage.IsRunning = false;
        }

        /// <summary>
        /// Reloads by assigning the current URL again, which needs Source to be a UrlWebViewSource.
        /// Any exception is swallowed, and the refresh button stays disabled until the next
        /// Navigated event.
        /// </summary>
        private void Refrescar_OnClicked(object sender, EventArgs e)
        {
            try
            {
                IndicadorMainPage.IsRunning = true;
                btnRefresh.IsEnabled = false;
                // Clearing esperandoTimer lets this run's timeout, and a later root navigation,
                // show the no-connection panel again.
                esperandoTimer = false;
                NoconexionMain.IsVisible = false;
                Navegador.Source = ((UrlWebViewSource)Navegador.Source).Url;
                GetMultiAccount();
                timer.Start();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs 20 seconds after MedirTiempo or a refresh. The panel appears when the page is still
        /// at the root with no check pending, or when nothing loaded before the first load. This
        /// applies only to user types 1, 2 and 6.
        /// </summary>
        private void tiempoDeEspera(object sender, ElapsedEventArgs e)
        {
            timer.Stop();
            if ((!esperandoTimer && currentUrl == RutaBase.rutaServidorBridalix) ||
                (!primeraCarga && currentUrl == ""))
            {
                if (App.LoginUserStatus.UserType == 1 ||
                    App.LoginUserStatus.UserType == 2 ||
                    App.LoginUserStatus.UserType == 6)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        NoconexionMain.IsVisible = true;
                        esperandoTimer = false;
                        try
                        {
                            IndicadorMainPage.IsRunning = false;
                            btnRefresh.IsEnabled = true;
                        }
                        catch
                        {
                        }
                    });
                }
            }
            // Set to true after every tick, so later root navigations do not start new checks
            // until a refresh clears it.
            esperandoTimer = true;
        }
        /// <summary>
        /// Runs each time the page appears, so returning from MyPlacesPage or MyPlacesEditList
        /// refreshes the account list.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Obtenemos las multicuentas
            GetMultiAccount();
        }
        private async void GetMultiAccount()
        {
            try
            {
                // The switch button stays disabled until a 200 response rebuilds _accounts. Any
                // other status, or an exception, leaves it disabled.
                btnChangeAccount.IsEnabled = false;
                HttpHelper<List<MulticuentasModel>> service = new HttpHelper<List<MulticuentasModel>>();
                List<MulticuentasModel> multicuentas = await service.GetRestServiceDataAsync("perfilUsuario/MultiAccount");
                switch (service.StatusServer.StatusCode)
                {
                    case HttpStatusCode.OK:
                        Multicuentas = multicuentas;
                        if (multicuentas.Count > 1)
                        {
                            // The size leaves room for both fixed labels plus every account except
                            // one current account. For example, 3 accounts with one current give 4
                            // slots: the two labels and two addresses.
                            _accounts = new string[multicuentas.Count + 1];
                            _accounts[0] = "Agregar nueva cuenta";
                            _accounts[1] = "Editar lista";
                            var i = 2;
                            foreach (var cuenta in multicuentas)
                            {
                                if (cuenta.CuentaActual == false)
                                {
                                    _accounts[i] = cuenta.Direccion;
                                    i++;
                                }
                            }
                        }
                        else
                        {
                            // With one account or none, the only option offered is to add an
                            // account.
                            _accounts = new string[1];
                            _accounts[0] = "Agregar nueva cuenta";
                        }
                        btnChangeAccount.IsEnabled = true;
                        break;
                    case HttpStatusCode.Unauthorized:
                        // On 401, CheckToken is given this method as the retry and ErrorToken as
                        // the failure callback.
                        App.Logout.CheckToken(GetMultiAccount, ErrorToken);
                        break;
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.NotFound:
                    case HttpStatusCode.InternalServerError:
                    default:
                        btnChangeAccount.IsEnabled = false;
                        break;
                }
            }
            catch
            {
                btnChangeAccount.IsEnabled = false;
            }
        }

        /// <summary>
        /// Failure callback for CheckToken. It keeps account switching disabled and ignores the
        /// state it receives.
        /// </summary>
        public void ErrorToken(int state)
        {
            btnChangeAccount.IsEnabled = false;
        }
        /// <summary>
        /// Backslashes are doubled first, so the backslashes added for quotes are not doubled
        /// again. For example, a\b becomes a\\b and it's becomes it\'s.
        /// </summary>
        private static string EscaparJs(string valor)
        {
            return valor.Replace("\\", "\\\\").Replace("'", "\\'");
        }
        /// <summary>
        /// Hashes the string's bytes in System.Text.Encoding.Default and writes each of the 16
        /// bytes as two lowercase hex digits.
        /// </summary>
        private string GetMD5Code(string str)
        {
            MD5CryptoServiceProvider md5_codigo = new MD5CryptoServiceProvider();
            byte[] txtProcess = System.Text.Encoding.Default.GetBytes(str);
            byte[] txtCod_md5 = md5_codigo.ComputeHash(txtProcess);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < txtCod_md5.Length; i++)
            {
                sb.Append(txtCod_md5[i].ToString("x2"));
            }
            return sb.ToString();
        }
        /// <summary>
        /// Encodes as UTF-8, hashes, and removes the dashes from BitConverter's output. The result
        /// is 64 uppercase hex characters.
        /// </summary>
        private static string GenerarHashSha256(string cadena)
        {
            using (var sha256 = SHA256.Create())
            {
                return BitConverter.ToString(sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(cadena))).Replace("-", "");
            }
        }
        /// <summary>
        /// Hides the WebView. Unless reLog is set, it deletes the stored token and replaces the app
        /// root with LoginPage. It then clears local records, resets the flags and unloads the
        /// page.
        /// </summary>
        private async Task LogoutWebView()
        {
            Navegador.IsVisible = false;
            if (reLog == false)
            {
                await App.Database.CleanTokenAsync();
                try
                {
                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }
                catch (Exception ex)
                {
                }
                reLog = false;
            }
            try
            {
                await App.LocalStringStorage.LimpiarTodosRegistrosLocales();
                esperandoTimer = false;
                entro = false;
                Navegador.Source = null;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Starts the 20-second countdown whose expiry runs tiempoDeEspera. It also turns the
        /// spinner on.
        /// </summary>
        public void MedirTiempo()
        {
            IndicadorMainPage.IsRunning = true;
            timer.Elapsed += tiempoDeEspera;
            timer.Start();
        }
        /// <summary>
        /// Only user types 2 and 6 get the web portal. The handlers are attached before Source is
        /// set, so the very first navigation is seen.
        /// </summary>
        void CreacionWebView()
        {
            try
            {
                if (App.LoginUserStatus.UserType == 2 || App.LoginUserStatus.UserType == 6)
                {
                    Navegador.Navigating += WebViewNavigating;
                    Navegador.Navigated += WebViewNavigated;
                    Navegador.Source = RutaBase.rutaServidorBridalix;
                    Navegador.HeightRequest = 1;
                    if (Device.RuntimePlatform == "iOS")
                    {
                        BackgroundColor = Color.DarkGray;
                        Padding = new Thickness(0, 45, 0, 0);
                    }
                }
                else
                {
                    // For other user types, an active web session is closed with reLog set, so
                    // LogoutWebView does not send the user to LoginPage.
                    if (webViewActivado == true)
                    {
                        reLog = true;
                        Navegador.Eval("cerrarSesion()");
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// OneSignal is initialised only when a stored permissions record exists, and only then is
        /// the player id registered.
        /// </summary>
        public void InitNotifications()
        {
            //Iniciamos las notificaciones oneSignal
            var permission = new PermissionsRepository();
            var per = permission.GetPermissions();
            if (per != null)
            {
                OneSignal.Default.Initialize("YOUR_ONESIGNAL_APP_ID");
                GetOneSignalPlayerId();
            }
        }
        /// <summary>
        /// Registers the OneSignal player id with the server on a background task that the caller
        /// does not await. PlayerId is saved locally only on a 200 response, and other statuses are
        /// ignored.
        /// </summary>
        private void GetOneSignalPlayerId()
        {
            string playerID = OneSignal.Default.DeviceState.userId;
            App.Conexion.OneSignalId = playerID;
            Task.Run(async () =>
            {
                HttpHelper<RegisterOneSignalModel> service = new HttpHelper<RegisterOneSignalModel>();
                RegisterOneSignalModel problista = new RegisterOneSignalModel
                {
                    OneSignal = playerID
                };
                await service.PostServiceDataNoReturnAsync("Account/RegisterOneSignal", problista);
                switch (service.StatusServer.StatusCode)
                {
                    case HttpStatusCode.OK:
                        await App.LocalStringStorage.SaveLocalData("PlayerId", playerID);
                        break;
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.NotFound:
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Ambiguous:
                    case HttpStatusCode.InternalServerError:
                    default:
                        break;
                }
            });
        }
        #endregion
        }
}
