/*
 * Builds the app's shared services as static properties, picks the first page and reacts to resume
 * events. Either constructor creates the same set of helpers and then routes the user. The
 * parameterless one calls CheckLoginStatus directly. The one taking a file name also loads the
 * saved theme and first checks the time zone. CheckLoginStatus reads the stored token and the
 * permission flag, then opens a page based on the user's role. OnResume reloads the token and, on
 * Android, sends MessagingCenter messages by role so the open pages can refresh badges and access
 * data.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using BridaLix.Data;
using BridaLix.Helpers;
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Services;
using BridaLix.Views.Login;
using OneSignalSDK.Xamarin;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;


namespace BridaLix
{
    public partial class App : Xamarin.Forms.Application
    {
        /// <summary>
        /// Passed to PermissionsPage when permission is denied.
        /// </summary>
        private String userName;
        /// <summary>
        /// These static members are shared by the whole app and are overwritten each time either
        /// constructor runs, so pages read them through App rather than owning their own copies.
        /// </summary>
        public static TokenManager Database { get; set; }
        public static LoginStatus LoginUserStatus { get; set; }
        public static Existeconexion Conexion { get; set; }
        public static LogOutHelper Logout { get; set; }
        public static LocalStorageManager LocalStringStorage { get; set; }
        public static VerifyRole VerificarRol { get; set; }
        public static DeviceCode DeviceLoginCode { get; set; }
        public static double ScreenWidth;
        public static double ScreenHeight;
        /// <summary>
        /// Set only by the constructor that takes a file name; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        public static string FileNotifySqlitePath;
        /// <summary>
        /// Tracks which page is showing so OnResume can tell the time-zone page and the home page
        /// apart from the others.
        /// </summary>
        public static AppPages CurrentStringPage;
        public static ThemeModel Theme { get; set; }

        public App()
        {
            // The UI culture is set before InitializeComponent so that it is already in effect
            // when resources and pages are created.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InstalledUICulture;
            InitializeComponent();
            OneSignalSDK.Xamarin.OneSignal.Default.Initialize("YOUR_ONESIGNAL_APP_ID");
            OneSignalSDK.Xamarin.OneSignal.Default.PromptForPushNotificationsWithUserResponse();
            Xamarin.Essentials.ExperimentalFeatures.Enable("ShareFileRequest_Experimental");
            Database = new TokenManager();
            VerificarRol = new VerifyRole();
            LoginUserStatus = new LoginStatus();
            // On Android the window resizes when the soft keyboard opens, so input fields are not
            // hidden behind it.
            On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            Conexion = new Existeconexion();
            // Starts by assuming the server is reachable until something reports otherwise.
            Conexion.IsServerResponding = true;
            Logout = new LogOutHelper();
            LocalStringStorage = new LocalStorageManager();
            DeviceLoginCode = new DeviceCode();
            CurrentStringPage = AppPages.MainPage;
           

            // Runs last because it reads LoginUserStatus and LocalStringStorage, which must
            // already be created above.
            CheckLoginStatus();
        }

        public App(string fileName)
        {
           
            InitializeComponent();
            Xamarin.Essentials.ExperimentalFeatures.Enable("ShareFileRequest_Experimental");
            // Exposes the string resources under a resource key so XAML can bind to them.
            Resources["DefaultStringResources"] = new Resx.AppResources();
            Database = new TokenManager();
           
            On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            
           
               
            Conexion = new Existeconexion();
            Conexion.IsServerResponding = true;
            LoginUserStatus = new LoginStatus();
            Logout = new LogOutHelper();
            LocalStringStorage = new LocalStorageManager();
            VerificarRol = new VerifyRole();
            FileNotifySqlitePath = fileName;
            DeviceLoginCode = new DeviceCode();
            CurrentStringPage = AppPages.MainPage;

            //Theme
            ThemeManagerData data = new ThemeManagerData();
            Theme = data.GetData();
            // Applies the saved theme before any page is built, so the first page already uses it.
            ThemeManager.ChangeTheme(Theme.themeId);

            CheckTimeZone();
        }


        private void CheckTimeZone()
        {
            try
            {

                // Reading the local time forces a time-zone lookup. If the device zone cannot be
                // resolved, this throws before any routing happens.
                _ = DateTime.Now;
                CheckLoginStatus();
            }
            catch (System.Exception e)
            {
                // Only an exception whose message mentions TimeZone shows the warning page. Any
                // other exception leaves MainPage unchanged.
                if (e.Message.Contains("TimeZone") == true)
                {
                    MainPage = new NavigationPage(new TimeZoneMessagePage());
                }
            }
        }

        /// <summary>
        /// Declared async void, but the awaited VerificarPermisos returns an already completed
        /// task, so MainPage is set before the call returns to the constructor.
        /// </summary>
        private async void CheckLoginStatus()
        {
     
            if (LoginUserStatus.ExisteToken == true)
            {
                var permission = await VerificarPermisos();



                if (permission == true)
                {

                    // Supervisors and field inspectors share one admin page, and operators and
                    // guest administrators share another. Any role code not listed falls back to
                    // the login page.
                    switch (LoginUserStatus.UserType)
                    {
                        case (int)ObtenerRol.Supervisor:
                        case (int)ObtenerRol.InspectorCampo:
                            MainPage = new NavigationPage(new MainAdminPage2());
                            break;
                        case (int)ObtenerRol.Operador:
                        case (int)ObtenerRol.AdministradorInvitado:
                            string validation = LocalStringStorage.GetLocalData("UserData");
                            // A stored "1" means the user's profile data was already completed.
                            // Any other value, including null, sends them to the registration form
                            // first.
                            if (validation == "1")
                            {
                                MainPage = new NavigationPage(new MainPage());
                            }
                            else
                            {
                                MainPage = new NavigationPage(new UserRegisterDataPage());
                            }

                            break;
                        case (int)ObtenerRol.Guardia:
                            MainPage = new NavigationPage(new MainGuardPage());
                            break;

                        default:
                            MainPage = new NavigationPage(new LoginPage());
                            break;

                    }
                }
                else
                {
                    MainPage = new NavigationPage(new PermissionsPage(3, userName));
                }
            }
            else
            {
                MainPage = new NavigationPage(new LoginPage());
            }
        }

        public  void VerificarCodigoActivo(string codigo)
        {

            try
            {
                var d = new DialogService();
                string codigoTag = "YOUR_ACTIVATION_CODE_SALT";
                // The code is combined with a fixed tag and hashed with SHA-256. Both the plain
                // code and its hash travel in the model to CodeSignIn.
                string CodigoActivacionHash = GenerarHash.GenerarHashSha256(codigo + codigoTag);

                var httpHelper = new HttpHelper<Register>();
                var model = new Register
                {
                    CodigoActivacion = codigo,
                    CodigoActivacionHash = CodigoActivacionHash,
                    DeviceLoginCode = DeviceLoginCode.deviceCode
                };

                MainPage = new NavigationPage(new CodeSignIn(model));

            }
            catch (Exception e)
            {
            }
        }


        public Task<bool> VerificarPermisos()
        {

            string konekta = LocalStringStorage.GetLocalData("UsuarioPermiso");


            // A string can never equal both "" and " ", so this condition holds for every value.
            // Only the inner check decides the result.
            if (konekta != null || konekta != "" || konekta != " ")
            {
                // Any stored value other than "N", including null, is saved back as "Y". For
                // example, null becomes "Y" and the method returns true, while a stored "N"
                // returns false.
                if (konekta != "N")
                {
                    LocalStringStorage.SaveLocalData2("UsuarioPermiso", "Y");
                    konekta = "Y";
                }
            }

            return Task.FromResult(konekta == "Y");
        }

        protected override void OnResume()
        {
            try
            {
                _ = DateTime.Now;

                // After the time-zone page, resuming reruns routing in case the zone now resolves.
                if (CurrentStringPage == AppPages.TimeZone)
                {
                    CheckLoginStatus();
                }
                else
                {
                    if (LoginUserStatus != null)
                    {
                        // Reloads the token so that role and login state reflect anything that
                        // changed while the app was in the background.
                        LoginUserStatus.LoadToken();
                    }
                   

                    if (Device.RuntimePlatform == "Android")
                    {
                        switch (LoginUserStatus.UserType)
                        {
                            case (int)ObtenerRol.Operador:
                            case (int)ObtenerRol.AdministradorInvitado:
                                MessagingCenter.Send(this, "CargarBadge", "");

                                if (CurrentStringPage == AppPages.HomePage)
                                {
                                    // PIN and access-control refresh are only needed when the home
                                    // page is showing. The badge message is sent for operators and
                                    // guest administrators wherever they are in the app.
                                    MessagingCenter.Send(this, "GetPin", "");
                                    MessagingCenter.Send(this, "RestoreAccessControl", "");
                                }
                                break;
                            case (int)ObtenerRol.Guardia:
                                MessagingCenter.Send(this, "CargarBadge", "");
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                if (e.Message.Contains("TimeZone") == true)
                {
                    MainPage = new NavigationPage(new TimeZoneMessagePage());
                }
            }
        }


        protected override void OnStart()
        {
           
            
            NotifyBadgeRepository dbr = new NotifyBadgeRepository();

            // Reading NotifyData is what this step does. The value is not used afterwards.
            var test =  dbr.NotifyData;
        }

        protected override void OnSleep()
        {
        }
    }
}
