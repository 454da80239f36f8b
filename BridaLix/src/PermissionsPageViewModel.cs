/*
 * Drives a permissions and terms screen. It checks the device's current permission grants and lets
 * the user request each one through toggle commands. On confirmation it records consent, registers
 * the device with the backend and replaces the main page according to the logged-in user's type.
 * The constructor seeds a stored permissions record, picks which permission rows are visible from
 * loginStatus.UserType, and starts VeriFyPermissionsStatus without awaiting it. playerID, filled
 * by InitOneSignal, links the notification setup to Confirm.
 */
using System;
using System.Net;
using System.Windows.Input;
using BridaLix.Data;
using BridaLix.DependencyServices;
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Services;
using Plugin.Permissions;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Xamarin.Essentials.Permissions;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using PermissionsNet = Plugin.Permissions.CrossPermissions;
namespace BridaLix
{
    public class PermissionsPageViewModel: ObservableObject
    {
        int section;
        public IConfigService _ConfigService { get; set; }
        public IDialogService Dialog { get; set; }
        public INavigation Navigation { get; set; }
        public bool IsConditionsAccepted { get => _isConditionsAccepted; set => SetProperty(ref _isConditionsAccepted, value); }
        public string PhotoPermissionMessage { get => _photoPermissionMessage; set => SetProperty(ref _photoPermissionMessage, value); }
        public bool IsPhotoPermissionVisible { get => _isPhotoPermissionVisible; set => SetProperty(ref _isPhotoPermissionVisible, value); }
        public string CamaraPermissionMessage { get => _camaraPermissionMessage; set => SetProperty(ref _camaraPermissionMessage, value); }

        public bool IsLocationPermissionVisible { get => _isLocationPermissionVisible; set => SetProperty(ref _isLocationPermissionVisible, value); }
        public bool IsCamaraPermissionVisible { get => _isCamaraPermissionVisible; set => SetProperty(ref _isCamaraPermissionVisible, value); }
        public bool IsMicrophonePermissionVisible { get => _isMicrophonePermissionVisible; set => SetProperty(ref _isMicrophonePermissionVisible, value); }

        /// <summary>
        /// Permission states use 1 for granted. They use 0 when the initial check in
        /// VeriFyPermissionsStatus finds the permission not granted, and 2 when a toggle's request
        /// ends without a grant.
        /// </summary>
        public int LocationPermissionState { get => _locationPermissionState; set => SetProperty(ref _locationPermissionState, value); }
        public int MicrophonePermissionState { get => _microphonePermissionState; set => SetProperty(ref _microphonePermissionState, value); }

        public int NotifyPermissionState { get => _notifyPermissionState; set => SetProperty(ref _notifyPermissionState, value); }
        public int StoragePermissionState { get => _storagePermissionState; set => SetProperty(ref _storagePermissionState, value); }
        public int CamaraPermissionState { get => _camaraPermissionState; set => SetProperty(ref _camaraPermissionState, value); }
        public int PhotoPermissionState { get => _photoPermissionState; set => SetProperty(ref _photoPermissionState, value); }

        public bool IsLocalStoragePermission { get => _isLocalStoragePermission; set => SetProperty(ref _isLocalStoragePermission, value); }
        public bool IsLocalNotifyPermission { get => _isLocalNotifyPermission; set => SetProperty(ref _isLocalNotifyPermission, value); }
        public bool IsLocalLocationPermission { get => _isLocalLocationPermission; set => SetProperty(ref _isLocalLocationPermission, value); }
        public bool IsCameraPermission { get => _isCameraPermission; set => SetProperty(ref _isCameraPermission, value); }
        public bool IsPhotoPermission { get => _isPhotoPermission; set => SetProperty(ref _isPhotoPermission, value); }
        public bool IsMicrophonePermission { get => _isMicrophonePermission; set => SetProperty(ref _isMicrophonePermission, value); }

        public bool IsLocalNotifyPermissionVisible { get => _isLocalNotifyPermissionVisible; set => SetProperty(ref _isLocalNotifyPermissionVisible, value); }
        public bool Indicador { get => _indicador; set => SetProperty(ref _indicador, value); }

        /// <summary>
        /// This is the notification player id set by InitOneSignal. Confirm asks the server to
        /// remove the old account only when it is non-empty, so it stays null unless InitOneSignal
        /// ran before Confirm.
        /// </summary>
        string playerID;
        bool _isLocalStoragePermission, _isLocalNotifyPermission, _isLocalLocationPermission, _isCameraPermission, _isLocationPermissionVisible, _isLocalNotifyPermissionVisible;
        bool _indicador;
        string user;
        bool _isCamaraPermissionVisible;
        PermissionsRepository permissionsRepo;
        string _camaraPermissionMessage;
        bool _isMicrophonePermissionVisible;
        bool _isMicrophonePermission;
        /// <summary>
        /// This is read once in the constructor. Its UserType drives row visibility, the page
        /// Confirm navigates to, and what Close does.
        /// </summary>
        LoginStatus loginStatus;
        string _photoPermissionMessage;
        bool _isPhotoPermissionVisible;
        bool _isPhotoPermission;
        bool _isConditionsAccepted;
        int _notifyPermissionState, _storagePermissionState, _camaraPermissionState, _photoPermissionState, _locationPermissionState, _microphonePermissionState;
        public ICommand LabelAceptTappedCommand { get; set; }
        public ICommand CondicionesServicioCommand { get; set; }
        public ICommand PliticaPrivacidadCommand { get; set; }

        public ICommand LocalStorageToggleCommand { get; set; }
        public ICommand NotificationsToggleCommand { get; set; }
        public ICommand LocationToggleCommand { get; set; }
        public ICommand CamaraToggleCommand { get; set; }
        public ICommand MicrophoneToggleCommand { get; set; }
        public ICommand PhotoToggleCommand { get; set; }

        public ICommand ConfirmCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public PermissionsPageViewModel(INavigation navigation, IConfigService configService, IDialogService dialog, int fromSection, string usuario)
        {
            Indicador = false;
            user = usuario;
            Navigation = navigation;
            section = fromSection;
            _ConfigService = configService;
            Dialog = dialog;
            permissionsRepo = new PermissionsRepository();

            // A record with every permission false is stored when none exists. InitOneSignal also
            // requires GetPermissions to return a record before it does anything.
            if(permissionsRepo.GetPermissions() == null)
            {
                permissionsRepo.SavePermissions(new BridaLix.Models.Permissions
                {
                    Camara = false,
                    LocalStorage = false,
                    Location = false,
                    Notifications = false
                });
            }


            LocalStorageToggleCommand = new Command(() => LocalStorageToggle());
            NotificationsToggleCommand = new Command(() => NotificationsToggle());
            LocationToggleCommand = new Command(() => LocationToggle());
            CamaraToggleCommand = new Command(() => CamaraToggle());
            MicrophoneToggleCommand = new Command(() => MicrophoneToggle());
            ConfirmCommand = new Command(() => Confirm());
            CloseCommand = new Command(() => Close());
            PhotoToggleCommand = new Command(() => PhotoToggle());
            LabelAceptTappedCommand = new Command(() => LabelAceptTapped());
            CondicionesServicioCommand = new Command<string>((url) => CondicionesServicio(url));
            PliticaPrivacidadCommand = new Command<string>((url) => PliticaPrivacidad(url));
            loginStatus = _ConfigService.GetUserStatus();

            // User types 1, 2 and 6, and any unlisted type, leave every row visibility flag at its
            // default of false. Types 3 and 4 show the camera row, plus the photos row on iOS.
            // Type 5 shows the location, camera and microphone rows.
            switch (loginStatus.UserType)
            {
                case 1:
                case 2:
                case 6:

                    break;
                case 3:
                case 4:
                    IsLocationPermissionVisible = false;
                    IsCamaraPermissionVisible = true;
                    CamaraPermissionMessage = "La cámara es necesaria para cambiar la foto de perfil y capturar los comprobantes de pago";
                    IsMicrophonePermissionVisible = false;

                    // Photo library access is offered only on iOS. On other platforms the row
                    // stays hidden.
                    if(Device.RuntimePlatform == "iOS")
                    {
                        IsPhotoPermissionVisible = true;
                        PhotoPermissionMessage = "El acceso a las fotos es necesario para cargar los comprobantes y para poder generar las invitaciones con código QR";
                    }
                    else
                    {
                        IsPhotoPermissionVisible = false;
                    }
                    break;
                case 5:
                    IsLocationPermissionVisible = true;
                    IsCamaraPermissionVisible = true;
                    IsMicrophonePermissionVisible = true;
                    IsPhotoPermissionVisible = false;
                    CamaraPermissionMessage = "La cámara es necesaria para escanear los códigos QR";
                    break;
                default:

                    break;

            }

            IsLocalNotifyPermissionVisible = true;
            // The notification row is visible for every user type. VeriFyPermissionsStatus is
            // async void, so the constructor returns before the checks finish and the state
            // properties fill in later.
            VeriFyPermissionsStatus();

        }

        /// <summary>
        /// Nothing runs until the terms are accepted. The phone permission then gates everything:
        /// iOS checks it, Android treats it as granted, and any other platform keeps Unknown and
        /// gets the mandatory-fields message. On success the method saves consent and posts device
        /// info. It clears an old notification registration when playerID is known, then routes by
        /// user type.
        /// </summary>
        public async void Confirm()
        {
            if(!IsConditionsAccepted)
            {
                await Dialog.Message("Aviso", "Para continuar con el registro debe aceptar los términos de condiciones y las políticas de privacidad");
                // Declining records "N" under UsuarioPermiso and returns before Indicador is set,
                // so there is nothing to reset.
                await App.LocalStringStorage.SaveLocalData("UsuarioPermiso", "N");
                return;
            }

            Indicador = true;

            var CheckPhonePermission = PermissionStatus.Unknown;
            if (Device.RuntimePlatform == "iOS")
            {
                 CheckPhonePermission = await PermissionsNet.Current.CheckPermissionStatusAsync<PhonePermission>();
            }
            else if (Device.RuntimePlatform == "Android")
            {

                CheckPhonePermission = PermissionStatus.Granted;
            }

            
            if (CheckPhonePermission == PermissionStatus.Granted)
            {

                bool hasNotificationPermission = DependencyService.Get<INotificationPermission>().CheckNotificationPermission();

                // Camera, storage and location are stored as true whatever the toggles show. Only
                // the notification flag comes from the platform check.
                permissionsRepo.SetNotifyPermission(new BridaLix.Models.Permissions
                {
                    Notifications = hasNotificationPermission,
                    Camara = true,
                    LocalStorage = true,
                    Location = true
                });

                // UsuarioPermiso becomes "Y" only after the phone permission check passes.
                await App.LocalStringStorage.SaveLocalData("UsuarioPermiso", "Y");

               // UserData is read here so the type 3 and 4 branch can choose between registering
               // the login code and opening the registration page.
               string userData = App.LocalStringStorage.GetLocalData("UserData");

                var DeviceInfoService = new HttpHelper<DeviceInfoModel>();
                var serviceOneSignal = new HttpHelper<RegisterOneSignalModel>();
                string plataform = DeviceInfo.Platform.ToString();
                string Type = DeviceInfo.Idiom.ToString();

               
                // Manufacturer, model, platform, idiom and version come from Xamarin.Essentials
                // DeviceInfo. Platform and idiom are sent as their ToString text.
                await DeviceInfoService.PostServiceDataAsync("DispositivoInfo/Crear", new DeviceInfoModel
                {
                    Fabricante = DeviceInfo.Manufacturer,
                    Modelo = DeviceInfo.Model,
                    Plataforma = plataform,
                    Tipo = Type,
                    Version = DeviceInfo.VersionString
                });

                // playerID is set only by InitOneSignal, so this post runs only when notifications
                // were granted during VeriFyPermissionsStatus or NotificationsToggle before
                // Confirm.
                if (!string.IsNullOrEmpty(playerID))
                {
                    await serviceOneSignal.PostServiceDataNoReturnAsync("Account/RemoveOneSignalOldAccount", new RegisterOneSignalModel
                    {
                        OneSignal = playerID
                    });
                }

                switch (loginStatus.UserType)
                {
                    case 1:
                    case 2:
                    case 6:
                        // Setting MainPage replaces the navigation root, so this permissions page
                        // is no longer on any stack.
                        Application.Current.MainPage = new NavigationPage(new MainAdminPage2());
                        break;
                    case 3:
                    case 4:

                        // A UserData value of "1" leads to registering
                        // App.DeviceLoginCode.deviceCode. Any other value, including null, opens
                        // UserRegisterDataPage modally instead.
                        if (userData == "1")
                        {
                            HttpHelper<LoginModel> loginService = new HttpHelper<LoginModel>();

                            await loginService.PostServiceDataAsync("Account/RegisterDeviceLoginCode", new LoginModel
                            {
                                DeviceLoginCode = App.DeviceLoginCode.deviceCode
                            });

                            if (loginService.StatusServer.StatusCode == HttpStatusCode.OK)
                            {
                                Application.Current.MainPage = new NavigationPage(new MainPage());
                            }
                            else if (loginService.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                            {
                                // CheckToken receives Confirm as its first callback and ErrorToken
                                // for integer failure states. If it invokes the first callback,
                                // the whole flow reruns, including the device-info post.
                                App.Logout.CheckToken(() => Confirm(), (int state) => ErrorToken(state));
                            }
                            else if (loginService.StatusServer.StatusCode == 0)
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
                            await Navigation.PushModalAsync(new UserRegisterDataPage());
                        }
                        break;
                    case 5:
                        Application.Current.MainPage = new NavigationPage(new MainGuardPage());
                        break;
                    default:

                        break;

                }
            }
            else
            {
                await Dialog.ShowMessage("Favor de activar los campos obligatorios", "Aviso");
            }
        // This line is reached on every path after Indicador was set, including failed requests
        // that only show a dialog.
        Indicador =  false;
        }

        /// <summary>
        /// Maps the failure codes passed back from CheckToken to dialogs: 1 is a connection problem
        /// and 2 is an unexpected error. Any other value shows nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    break;

                case 2:
                    await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
                    break;
            }
        }
        /// <summary>
        /// Types 1 and 2 go straight to a new login page as the root. Types 3, 4 and 5 call
        /// App.Logout.LogOut with this page's navigation. Type 6 and unlisted types do nothing.
        /// </summary>
        public void Close()
        {
            switch (loginStatus.UserType)
            {
                case 1:
                case 2:
                    Application.Current.MainPage = new NavigationPage(new BridaLix.Views.Login.LoginPage());


                    break;
                case 3:
                case 4:
                    App.Logout.LogOut(Navigation, null);
                    break;
                case 5:
                    App.Logout.LogOut(Navigation, null);
                    break;
                default:

                    break;

            }
        }
        /// <summary>
        /// The url arrives as the command parameter from the view and is handed to the system
        /// through Launcher.
        /// </summary>
        public async void CondicionesServicio(string url)
        {
            await Launcher.OpenAsync(url);
        }
        public async void PliticaPrivacidad(string url)
        {
            await Launcher.OpenAsync(url);
        }
        /// <summary>
        /// Flips the terms flag, which Confirm reads before doing anything else.
        /// </summary>
        public void LabelAceptTapped()
        {
            if (IsConditionsAccepted)
                IsConditionsAccepted = false;
            else
                IsConditionsAccepted = true;
        }
        /// <summary>
        /// The permission is checked first and requested only when not already granted, so an
        /// existing grant shows no system prompt. iOS uses the phone permission in place of
        /// storage, and Android uses the storage permission. On any other platform the status stays
        /// Unknown and the state becomes 2.
        /// </summary>
        public async void LocalStorageToggle()
        {
            var CheckStoragePermission = PermissionStatus.Unknown;
            if (Device.RuntimePlatform == "iOS")
            {
                CheckStoragePermission = await PermissionsNet.Current.CheckPermissionStatusAsync<PhonePermission>();
            }
            else if (Device.RuntimePlatform == "Android")
            {
                CheckStoragePermission = await PermissionsNet.Current.CheckPermissionStatusAsync<StoragePermission>();
            }


            if (CheckStoragePermission != PermissionStatus.Granted)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    CheckStoragePermission = await PermissionsNet.Current.RequestPermissionAsync<PhonePermission>();
                    
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    CheckStoragePermission = await PermissionsNet.Current.RequestPermissionAsync<StoragePermission>();
                }
            }


            if (CheckStoragePermission == PermissionStatus.Granted)
            {
                StoragePermissionState = 1;
                IsLocalStoragePermission = true;
            }
            else
            {
                StoragePermissionState = 2;
                IsLocalStoragePermission = false;
               
            }


           
        }
        /// <summary>
        /// Prompts through OneSignal, then attaches a handler to the platform service's
        /// PermissionDialogDone event, whose bool says whether notifications were allowed.
        /// RegisteredForNotifications is called after the handler is attached. A grant sets state 1
        /// and runs InitOneSignal, and a refusal sets state 2.
        /// </summary>
        public async void NotificationsToggle()
        {
            await OneSignalSDK.Xamarin.OneSignal.Default.PromptForPushNotificationsWithUserResponse();

            DependencyService.Get<INotificationPermission>().PermissionDialogDone += (sender, e) =>
            {
                if (e)
                {
                    NotifyPermissionState = 1;
                    IsLocalNotifyPermission = true;

                    InitOneSignal();
                }
                else
                {
                    NotifyPermissionState = 2;
                    IsLocalNotifyPermission = false;
                }

            };
            DependencyService.Get<INotificationPermission>().RegisteredForNotifications();
        }
        /// <summary>
        /// Uses the same check-then-request pattern with the plugin's location permission. The
        /// final status, not the first check, sets state 1 or 2.
        /// </summary>
        public async void LocationToggle()
        {
            var CheckLocationPermission = await PermissionsNet.Current.CheckPermissionStatusAsync<LocationPermission>();

            if (CheckLocationPermission != PermissionStatus.Granted)
            {
                CheckLocationPermission = await PermissionsNet.Current.RequestPermissionAsync<LocationPermission>();
            }


            if (CheckLocationPermission == PermissionStatus.Granted)
            {
                LocationPermissionState = 1;
                IsLocalLocationPermission = true;
            }
            else
            {
                LocationPermissionState = 2;
                IsLocalLocationPermission = false;
            }
        }
        /// <summary>
        /// Uses Xamarin.Essentials permissions rather than the plugin, so results are compared
        /// against the fully qualified Xamarin.Essentials.PermissionStatus. The file's
        /// PermissionStatus alias names the plugin's enum. Camera resolves to Permissions.Camera
        /// through the static using.
        /// </summary>
        public async void CamaraToggle()
        {
            var CheckCameraPermission = await Xamarin.Essentials.Permissions.CheckStatusAsync<Camera>();

            if (CheckCameraPermission != Xamarin.Essentials.PermissionStatus.Granted)
            {
                CheckCameraPermission = await Xamarin.Essentials.Permissions.RequestAsync<Camera>();
            }


            if (CheckCameraPermission == Xamarin.Essentials.PermissionStatus.Granted)
            {
                CamaraPermissionState = 1;
                IsCameraPermission = true;
            }
            else
            {
                CamaraPermissionState = 2;
                IsCameraPermission = false;
            }
        }
        /// <summary>
        /// Checks, then requests if needed, through the plugin. The microphone row is visible only
        /// to user type 5, but the command itself does not check visibility.
        /// </summary>
        public async void MicrophoneToggle()
        {
            var CheckMicrophonePermission = await PermissionsNet.Current.CheckPermissionStatusAsync<MicrophonePermission>();

            if (CheckMicrophonePermission != PermissionStatus.Granted)
            {
                CheckMicrophonePermission = await PermissionsNet.Current.RequestPermissionAsync<MicrophonePermission>();
            }


            if (CheckMicrophonePermission == PermissionStatus.Granted)
            {
                MicrophonePermissionState = 1;
                IsMicrophonePermission = true;
            }
            else
            {
                MicrophonePermissionState = 2;
                IsMicrophonePermission = false;
            }
        }
        /// <summary>
        /// Handles photo access through the plugin. Its row is visible only for types 3 and 4 on
        /// iOS.
        /// </summary>
        public async void PhotoToggle()
        {
            var CheckPhotoPermission = await PermissionsNet.Current.CheckPermissionStatusAsync<PhotosPermission>();

            if (CheckPhotoPermission != PermissionStatus.Granted)
            {
                CheckPhotoPermission = await PermissionsNet.Current.RequestPermissionAsync<PhotosPermission>();
            }


            if (CheckPhotoPermission == PermissionStatus.Granted)
            {
                PhotoPermissionState = 1;
                IsPhotoPermission = true;
            }
            else
            {
                PhotoPermissionState = 2;
                IsPhotoPermission = false;
            }
        }

        /// <summary>
        /// Reads the current grants without prompting, awaiting each check in turn, and sets each
        /// state to 1 or 0. It never uses 2, which the toggles set after a refused request. One
        /// status variable is reused for every permission.
        /// </summary>
        public async void VeriFyPermissionsStatus()
        {
            //LocalStorage
            var CheckStoragePermission = PermissionStatus.Unknown;
            if (Device.RuntimePlatform == "iOS")
            {
                CheckStoragePermission = await PermissionsNet.Current.CheckPermissionStatusAsync<PhonePermission>();
            }
            else if (Device.RuntimePlatform == "Android")
            {
                // Android storage is taken as granted without a check, matching Confirm's handling
                // of the phone permission on Android.
                CheckStoragePermission = PermissionStatus.Granted;
            }



            if (CheckStoragePermission == PermissionStatus.Granted)
            {
                StoragePermissionState = 1;
                IsLocalStoragePermission = true;
            }
            else
            {
                StoragePermissionState = 0;
                IsLocalStoragePermission = false;
            }

            //Location
            CheckStoragePermission = PermissionStatus.Unknown;
            CheckStoragePermission = await PermissionsNet.Current.CheckPermissionStatusAsync<LocationPermission>();

            if (CheckStoragePermission == PermissionStatus.Granted)
            {
                LocationPermissionState = 1;
                IsLocalLocationPermission = true;
            }
            else
            {
                LocationPermissionState = 0;
                IsLocalLocationPermission = false;
            }

            //Camara
            CheckStoragePermission = PermissionStatus.Unknown;
            // The initial camera check uses the plugin, while CamaraToggle uses
            // Xamarin.Essentials. Both report through CamaraPermissionState.
            CheckStoragePermission = await PermissionsNet.Current.CheckPermissionStatusAsync<CameraPermission>();

            if (CheckStoragePermission == PermissionStatus.Granted)
            {
                CamaraPermissionState = 1;
                IsCameraPermission = true;
            }
            else
            {
                CamaraPermissionState = 0;
                IsCameraPermission = false;
            }
            //Photo
            CheckStoragePermission = PermissionStatus.Unknown;
            CheckStoragePermission = await PermissionsNet.Current.CheckPermissionStatusAsync<PhotosPermission>();

            if (CheckStoragePermission == PermissionStatus.Granted)
            {
                PhotoPermissionState = 1;
                IsPhotoPermission = true;
            }
            else
            {
                PhotoPermissionState = 0;
                IsPhotoPermission = false;
            }

            //Microphone
            CheckStoragePermission = PermissionStatus.Unknown;
            CheckStoragePermission = await PermissionsNet.Current.CheckPermissionStatusAsync<MicrophonePermission>();

            if (CheckStoragePermission == PermissionStatus.Granted)
            {
                MicrophonePermissionState = 1;
                IsMicrophonePermission = true;
            }
            else
            {
                MicrophonePermissionState = 0;
                IsMicrophonePermission = false;
            }

            //Notifications
            bool hasNotificationPermission = DependencyService.Get<INotificationPermission>().CheckNotificationPermission();
            // Only the bool is updated here, and NotifyPermissionState keeps its value until
            // NotificationsToggle sets it. A granted state also starts OneSignal so playerID is
            // ready before Confirm.
            IsLocalNotifyPermission = hasNotificationPermission;
            if(hasNotificationPermission)
            {
                InitOneSignal();
            }
        }
        /// <summary>
        /// Creates its own repository instead of using permissionsRepo, and initializes OneSignal
        /// only when a permissions record exists. It then stores the device's user id as playerID
        /// for Confirm.
        /// </summary>
        public void InitOneSignal()
        {
            var PermissionsRepo = new PermissionsRepository();
            if (PermissionsRepo.GetPermissions()!=null)
            {
                OneSignalSDK.Xamarin.OneSignal.Default.Initialize("YOUR_ONESIGNAL_APP_ID");
                playerID = OneSignalSDK.Xamarin.OneSignal.Default.DeviceState.userId;
            }
        }
    }

}
