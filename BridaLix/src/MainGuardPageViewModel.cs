/*
 * Drives the guard's main screen. It wires each menu command to a page or action, fetches general
 * settings and new guard notifications from the server, keeps a local badge count, registers the
 * device with OneSignal and handles QR invitation scans. Settings are shared through
 * App.LoginUserStatus.configsGenerales. RegisterVisit and NavigateToQrVisitListPage read them
 * there and request them again when they are absent, instead of navigating. Access arrives only
 * through a SetAccessModel message. WalkRegisterVisit, RegisterVisit, NavigateToScheduleVisitList
 * and NavigateToQrVisitListPage open no page until it is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using BridaLix.Helpers;
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Resx;
using BridaLix.ShereClass;
using BridaLix.Services;
using Newtonsoft.Json;
using OneSignalSDK.Xamarin;
using OneSignalSDK.Xamarin.Core;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace BridaLix
{
    public class MainGuardPageViewModel : ObservableObject
    {
        private NotifyBadgeRepository _badgeRepository;
        private NotifyRepository _notifyRepository;
        private PermissionsRepository permissionsRepo;
        /// <summary>
        /// One scanner page is reused for every scan. Its result handler is attached once, by
        /// scanResult in the constructor.
        /// </summary>
        private ZXingScannerPage scanPage;
        /// <summary>
        /// Gates the CargarBadge handlers. When it is false, the next CargarBadge message is
        /// consumed only to set it back to true.
        /// </summary>
        private bool _allowReciveNotification;
        /// <summary>
        /// Set only by the SetAccessModel message. It is passed to every visit registration page.
        /// </summary>
        private AccesosModel Access;
        private ConfigsGeneralesModel configsGenerales;

        /// <summary>
        /// False while LoadGenralConfigsIOs is waiting for the server, and true once the request
        /// has finished.
        /// </summary>
        private bool _isRegisterVisitEnabled;

        /// <summary>
        /// True while a scanned QR code is being checked against the server.
        /// </summary>
        private bool indicator;

        public bool Indicator
        {
            get => indicator;
            set => SetProperty(ref indicator, value);
        }
        public bool IsRegisterVisitEnabled
        {
            get => _isRegisterVisitEnabled;
            set => SetProperty(ref _isRegisterVisitEnabled, value);
        }

        #region Commands
        public ICommand NavigateToRondaSelectPageCommand { get; set; }
        public ICommand NavigateToNotifyFamilyListPageCommand { get; set; }
        public ICommand NavigateToQrVisitListPageCommand { get; set; }
        public ICommand NavigateToGuardPanicCommand { get; set; }
        public ICommand QrScanVisitCommand { get; set; }
        public ICommand RegisterVisitCommand { get; set; }
        public ICommand WalkRegisterVisitCommand { get; set; }
        public ICommand TrashNotifyCommand { get; set; }
        public ICommand NavigateToScheduleVisitListCommand { get; set; }
        public ICommand NavigateToGuardRecordCommand { get; set; }
        #endregion

        public ISectionService _sectionService { get; set; }
        public INavigation Navigation { get; set; }
        public IConfigService _ConfigService { get; set; }
        public IDialogService Dialog { get; set; }
        public MainGuardPageViewModel(INavigation navigation, ISectionService sectionService, IConfigService configService, IDialogService dialog)
        {
            Navigation = navigation;
            _sectionService = sectionService;
            _ConfigService = configService;
            Dialog = dialog;
            scanPage = new ZXingScannerPage();
            scanPage.Title = "Escaner";
            permissionsRepo = new PermissionsRepository();
            NavigateToNotifyFamilyListPageCommand = new Command(async () => { await NavigateToNotifyFamilyListPage(); });
            NavigateToQrVisitListPageCommand = new Command(async () => { await NavigateToQrVisitListPage(); });
            NavigateToRondaSelectPageCommand = new Command(async () => { await NavigateToRondaSelectPage(); });
            NavigateToGuardPanicCommand = new Command(async () => { await NavigateToGuardPanic(); });
            QrScanVisitCommand = new Command(() => { InitScan(); });
            RegisterVisitCommand = new Command(async () => { await RegisterVisit(); });
            WalkRegisterVisitCommand = new Command(async () => { await WalkRegisterVisit(); });
            TrashNotifyCommand = new Command(async () => { await TrashNotify(); });
            NavigateToScheduleVisitListCommand= new Command(async () => { await NavigateToScheduleVisitList(); });
            NavigateToGuardRecordCommand = new Command(() => NavigateToGuardRecord());
            // The App and ShereLifeCycle senders share the same logic. After the first message
            // arms the flag, each later message re-posts the app version and reloads the badge and
            // the general settings.
            MessagingCenter.Subscribe<App, string>(this, "CargarBadge", (sender, arg) =>
            {
                if (_allowReciveNotification)
                {
                    SaveAppVersion();
                    LoadBadgeIOs();
                    LoadGenralConfigsIOs();
                }
                else
                    _allowReciveNotification = true;
            });
            MessagingCenter.Subscribe<ShereLifeCycle, string>(this, "CargarBadge", (sender, arg) =>
            {
                if (_allowReciveNotification)
                {
                    SaveAppVersion();
                    LoadBadgeIOs();
                    LoadGenralConfigsIOs();
                }
                else
                    _allowReciveNotification = true;
            });
            // Stores the access point chosen elsewhere, which the visit commands need before they
            // navigate.
            MessagingCenter.Subscribe<VisitGuardPageViewModel, AccesosModel>(this, "SetAccessModel", (sender, arg) =>
            {
                Access = arg;
            });

            // InitBadgeRepository runs inside this call before LoadBadgeIOs, so _notifyRepository
            // exists when the badge count is read. scanResult adds its handler with +=, so calling
            // it again would run each scan twice.
            SetUpInitParamaters();
            scanResult();
        }
    
        public void SetUpInitParamaters()
        {
            SaveAppVersion();
            InitBadgeRepository();
            LoadGenralConfigsIOs();
            LoadBadgeIOs();
            InitNotifications();
        }

        /// <summary>
        /// Creates both repositories. When no badge record is stored yet, it seeds one with the
        /// current time and zero counts. It also clears the badge of section 3, the section
        /// RedirectPages selects for notification pages.
        /// </summary>
        public void InitBadgeRepository()
        {
            _badgeRepository = new NotifyBadgeRepository();
            _notifyRepository = new NotifyRepository();
            if (_badgeRepository.NotifyData == null)
            {
                _badgeRepository.SaveData(new NotifyBadgeModel()
                {
                    Joindate = DateTime.Now,
                    LastMessageDate = DateTime.Now, //Se guarda el mismo segundo para que el service solo traiga mensaje nuevos
                    MessegeNoViewCount = 0,
                    MessegeViewCount = 0
                });
                if (_sectionService != null)
                {
                    _sectionService.ClearSectionBadge(3);
                }
            }
        }

        /// <summary>
        /// Registering a visit is disabled while the request runs and is re-enabled whatever the
        /// outcome. Only a 200 response replaces the shared settings. A status of 0 (no response)
        /// marks the connection as not responding, and other statuses leave the previous shared
        /// settings in place.
        /// </summary>
        public async void LoadGenralConfigsIOs()
        {
            IsRegisterVisitEnabled = false;
            var service = new HttpHelper<ConfigsGeneralesModel>();
            var config = _ConfigService.GetConection();
            configsGenerales = await service.GetRestServiceDataAsync("ConfigsGenerales");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                App.LoginUserStatus.configsGenerales = configsGenerales;
            }
            else if (service.StatusServer.StatusCode == 0)
            {
                config.IsServerResponding = false;
            }
            IsRegisterVisitEnabled = true;
        }

        /// <summary>
        /// Re-creates the badge repository to reread the stored last message date, then requests
        /// messages newer than it. Adding one second skips the message already stored.
        /// </summary>
        public async void LoadBadgeIOs()
        {
            _badgeRepository = new NotifyBadgeRepository();
            // For example, a stored date of 10:15:30 on some day yields
            // "NotificacionesGuardia/yyyy-MM-ddT10:15:31".
            string uri = "NotificacionesGuardia/" +
                ConvertToServerDateString(_badgeRepository.NotifyData.
                LastMessageDate.AddSeconds(1));
            if (uri != "")
            {
                var service = new HttpHelper<List<Post>>();
                var config = _ConfigService.GetConection();
                var messages = await service.GetRestServiceDataAsync(uri);
                // The local count is read before the response is checked, so a failed request
                // still pushes the unchanged count to the badge below.
                int countBadge = _notifyRepository.GetBadgeCount();
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    if (messages.Count > 0)
                    {
                        countBadge += messages.Count;
                        var tempMessages = new List<Post>(messages);
                        // The saved copy is ordered oldest first by When. The stored last date is
                        // then taken from the first message as the server returned it.
                        tempMessages = tempMessages.OrderBy(x => x.When).ToList();
                        _notifyRepository.SaveList(tempMessages);
                        _badgeRepository.NotifyData.LastMessageDate = messages[0].When;
                        _badgeRepository.UpdateLastDate();
                    }
                    config.IsServerResponding = true;
                }
                // Outside section 3 the count shows as a badge. Inside it, the page is told to
                // reload its local messages instead.
                if (_sectionService.GetSelectedSection() != 3)
                    _sectionService.SetSectionBadge(3, countBadge);
                else
                    MessagingCenter.Send(this, "LoadLocalMessages", "");
            }
        }

        /// <summary>
        /// Fire-and-forget post of the app version. Any exception is swallowed, and the status code
        /// is read but not used.
        /// </summary>
        public async void SaveAppVersion()
        {
            try
            {
                var service = new HttpHelper<MainGuardPageViewModel>();
                await service.PostServiceAsync("RegistroVisita/GuardarAppVersion");
                var status = service.StatusServer.StatusCode;
            }
            catch (Exception)
            { return; }
        }

        /// <summary>
        /// Left-pads month, day, hour, minute and second to two digits; the year is written as is.
        /// For example, March 7 at 9:05:04 becomes "yyyy-03-07T09:05:04".
        /// </summary>
        private string ConvertToServerDateString(DateTime dtime)
        {
            string month = dtime.Month.ToString().Length > 1 ? dtime.Month.ToString() : $"0{dtime.Month}";
            string day = dtime.Day.ToString().Length > 1 ? dtime.Day.ToString() : $"0{dtime.Day}";
            string hour = dtime.Hour.ToString().Length > 1 ? dtime.Hour.ToString() : $"0{dtime.Hour}";
            string minute = dtime.Minute.ToString().Length > 1 ? dtime.Minute.ToString() : $"0{dtime.Minute}";
            string second = dtime.Second.ToString().Length > 1 ? dtime.Second.ToString() : $"0{dtime.Second}";
            return $"{dtime.Year}-{month}-{day}T{hour}:{minute}:{second}";
        }

        /// <summary>
        /// "NoMain" pages always switch to section 3, and a panic item additionally opens as a
        /// modal page. A "Main"/"Notifications" pair either switches to section 3 or, when it is
        /// already shown, reloads the badge data. Other combinations do nothing.
        /// </summary>
        public async void RedirectPages(AdditionalData Data)
        {
            if (Data.PageType == "NoMain")
            {
                if (Data.Page == "NotificationsItemPanicPage")
                {
                    _sectionService.SelectSection(3);
                    // ContentId must parse as a long; otherwise no item page is opened.
                    if (long.TryParse(Data.ContentId, out long contentId))
                    {
                        await Navigation.PushModalAsync(new NotificationsItemPanicPage(contentId), true);
                    }
                }
                else
                {
                    _sectionService.SelectSection(3);
                }
            }
            else if (Data.PageType == "Main" && Data.Page == "Notifications")
            {
                if (_sectionService.GetSelectedSection() != 3)
                    _sectionService.SelectSection(3);
                else
                {
                    LoadBadgeIOs();
                }
            }
        }

        #region Commands
        public async Task TrashNotify()
        {
            await Navigation.PushAsync(new TrashNotifyPage());
        }

        public async Task WalkRegisterVisit()
        {
            if (Access != null)
            {
                await Navigation.PushAsync(new WalkRegisterPage(Access));
            }
        }
       
        /// <summary>
        /// With settings and Access present, the manual-registration setting chooses between the QR
        /// form and the photo form. With no settings, they are requested again and the user must
        /// tap once more.
        /// </summary>
        public async Task RegisterVisit()
        {
            configsGenerales = App.LoginUserStatus.configsGenerales;
            if (Navigation != null && (App.LoginUserStatus.configsGenerales != null ) && Access != null)
            {
                if (configsGenerales.UsarRegistroManual)
                    await Navigation.PushAsync(new QrRegisterVisit(Access));
                else
                    await Navigation.PushAsync(new PhotoRegisterPage(Access));
            }
            else if(configsGenerales == null)
            {
                LoadGenralConfigsIOs();
            }
           
        }
        public async Task NavigateToScheduleVisitList()
        {
            if(Access != null)
            {
                await Navigation.PushAsync(new ScheduleVisitPage(Access));
            }
        }


        public async void NavigateToGuardRecord()
        {
            await Navigation.PushAsync(new GuardRecordPage());
        }

        #region QrScanner
        /// <summary>
        /// With camera permission already granted, the scanner opens directly. Otherwise a
        /// rationale may be shown and permission is requested. After that request, the scanner
        /// opens only if permission is granted and Access is set; any other outcome shows the
        /// denial message.
        /// </summary>
        public async void InitScan()
        {
            if (scanPage != null)
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
                if (status == PermissionStatus.Granted)
                {
                    await Navigation.PushAsync(scanPage);
                }
                else
                {
                    if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Camera))
                        await Dialog.ShowMessage("Bridalix Visitantes necesita acceder a la cámara para escanear la invitación", "Aviso");
                    var status2 = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                    if (status2 == PermissionStatus.Granted && Access != null)
                    {
                            await Navigation.PushAsync(scanPage as Page);
                    }
                    else
                    {
                        await Dialog.ShowMessage("El permiso para la cámara fue denegado", "Aviso");
                    }
                }
            }
        }
        public void scanResult()
        {
            // Scanning stops at the first result so that the same code is not reported again. UI
            // work is marshalled to the main thread because the scanner raises this event off it.
            scanPage.OnScanResult += (result) =>
            {
                scanPage.IsScanning = false;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The scanner page is popped before any result or message is shown.
                        await Navigation.PopAsync();
                        Indicator = true;
                        string code = (result.Text);
                        // Only the text after the first '-' is sent to the server; for example,
                        // "abc-XYZ9" sends "XYZ9". A code without '-' is rejected as unknown
                        // without any request.
                        int pos = code.IndexOf("-", 0);
                        if (pos != -1)
                        {
                            string url2 = code.Remove(0, pos + 1);
                            var service = new HttpHelper<DataModel>();
                            var data = await service.GetRestServiceDataAsync($"visitasProgramadas/hashV3_0_0/{url2}");
                            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                            {
                                if (!data.Error)
                                {
                                    // The payload arrives as loosely typed data and is turned back
                                    // into JSON text to build the visit.
                                    var Visit = JsonConvert.DeserializeObject<VisitModel>(data.Data.ToString());
                                    if (Visit != null)
                                    {
                                        // A visit is accepted only when it is not cancelled, its
                                        // expiry is not in the past, and its entry or its exit has
                                        // not been used yet. Type 5 visits open the employee
                                        // registration page, and all others open the QR detail
                                        // page.
                                        if (Visit.EstadoCancelar == 0)
                                        {
                                            if (Visit.FechaCaducidad >= DateTime.Now)
                                            {
                                                if (!Visit.UsoEntrada || !Visit.UsoSalida)
                                                {
                                                    if (Visit.TipoVisita == 5)
                                                        await Navigation.PushAsync(new Views.GuardVisits.EmployedRegisterPage(Visit, this.Access));
                                                    else
                                                        await Navigation.PushAsync(new QrDetailPage(Visit, this.Access));
                                                }
                                                else
                                                    await Dialog.ShowMessage($"Esta invitación ya fue utilizada el día {Visit.FechaEntrada.ToString("dd/MM/yyyy")}. Informe al visitante que necesita una nueva invitación ", "Aviso: Código QR ya utilizado");
                                            }
                                            else
                                                await Dialog.ShowMessage($"Esta invitación expiró el día {Visit.FechaCaducidad.ToString("dd/MM/yyyy")}. Informe al visitante que necesita una nueva invitación ", "Aviso: El código QR ha caducado");
                                        }
                                        else
                                            await Dialog.ShowMessage("Esta invitación ha sido cancelada por el residente", AppResources.MessageDialogTitle);
                                    }
                                    else
                                        await Dialog.ShowMessage("No se pudo obtener la información del visitante", AppResources.MessageDialogTitle);
                                }
                                else
                                    await Dialog.ShowMessage(data.Message, AppResources.MessageDialogTitle);
                            }
                            else if (service.StatusServer.StatusCode == HttpStatusCode.NotFound)
                                await Dialog.ShowMessage("Código QR desconocido, por favor verifique que sea un código generado por la aplicación BridaLix", AppResources.MessageDialogTitle);
                            else if (service.StatusServer.StatusCode == 0)
                                await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", AppResources.MessageDialogTitle);
                            else
                            {
                                await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", AppResources.MessageDialogTitle);
                            }
                        }
                        else
                            await Dialog.ShowMessage("Código QR desconocido, por favor verifique que sea un código generado por la aplicación BridaLix", AppResources.MessageDialogTitle);
                    }
                    catch (Exception)
                    {
                        // Any exception ends the check silently, with no message to the user. The
                        // finally block also clears the indicator on every path.
                        Indicator = false;
                    }
                    finally
                    {
                        Indicator = false;
                    }
                });
            };
        }
        #endregion

        /// <summary>
        /// Redirect to Alert Pages
        /// </summary>  
        public async Task NavigateToGuardPanic()
        {

            if (Navigation != null)
            {
                await Navigation.PushAsync(new PanicGuardPage(), true);
            }
        }
        public async Task NavigateToNotifyFamilyListPage()
        {

            if (Navigation != null)
            {
                // Only "Cancelar" stops navigation. "General", "Personal" or any other result
                // opens the same list page, and the choice itself is not passed on.
                var action = await Dialog.ShowActionSheet("Tipo de aviso",
                    "Cancelar",
                    null,
                    "General",
                    "Personal");
                if (action == "Cancelar")
                    return;
                await Navigation.PushAsync(new NotifyFamilyListPage(), true);
            }
        }

        /// <summary>
        /// Redirect to the QR Visit Pages
        /// </summary>
        public async Task NavigateToQrVisitListPage()
        {
            // Guard QR usage takes priority over manual registration, and the photo page is the
            // fallback. Missing settings are requested again instead of navigating.
            configsGenerales = App.LoginUserStatus.configsGenerales;
            if (Navigation != null && App.LoginUserStatus.configsGenerales != null && Access != null)
            {
                if (configsGenerales.UtilizarQrGuardia)
                    await Navigation.PushAsync(new GuardVisitOptionRegisterPage(Access), true);
                else if (configsGenerales.UsarRegistroManual)
                    await Navigation.PushAsync(new QrRegisterVisit(Access));
                else
                {
                    await Navigation.PushAsync(new PhotoRegisterPage(Access));
                }
            }
            else if (configsGenerales == null)
            {
                LoadGenralConfigsIOs();
            }
        }
        public async Task NavigateToRondaSelectPage()
        {
            if (Navigation != null)
            {
                await Navigation.PushAsync(new RondaSelectPage(), true);
            }
        }
        #endregion

        #region OneSignalNotifications

        /// <summary>
        /// setting oneSignal Notifications
        /// </summary>
        public void InitNotifications()
        {
            // Both handlers are attached right after initialization, before the player id is read
            // and sent.
            OneSignal.Default.Initialize("YOUR_ONESIGNAL_APP_ID");
            OneSignal.Default.NotificationOpened += OnHandleNotificationOpened;
            OneSignal.Default.NotificationWillShow += OnHandleNotificationReceived;
            GetOneSignalPlayerId();
        }
        /// <summary>
        /// The player id is stored on App.Conexion at once, then posted to the server on a
        /// background task that is not awaited. It is persisted locally only after a 200 response.
        /// </summary>
        private void GetOneSignalPlayerId()
        {
            var playerID = OneSignal.Default.DeviceState.userId;
            App.Conexion.OneSignalId = playerID;
            //Guardar el playerID en el servidor
            _ = Task.Run(async () =>
            {
                var service = new HttpHelper<RegisterOneSignalModel>();
                var model = new RegisterOneSignalModel { OneSignal = playerID };
                await service.PostServiceDataNoReturnAsync("Account/RegisterGuardiaOneSignal", model);

                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                        await App.LocalStringStorage.SaveLocalData("PlayerId", playerID);
                }
            });
        }

        /// <summary>
        /// Method to receive push notifications from onesignal
        /// </summary>
        /// <param name="result"></param>

        public void OnHandleNotificationOpened(OneSignalSDK.Xamarin.Core.NotificationOpenedResult result)
        {
            // Each additionalData key read below must exist, or the indexer throws inside the SDK
            // callback.
            if (result.notification.additionalData != null && result.notification.additionalData.ContainsKey("PageType"))
            {
                DateTime dtime = DateTime.Now;
                // Clearing the flag makes the next CargarBadge message be skipped, so opening a
                // notification does not trigger a second badge reload.
                _allowReciveNotification = false;
                if (result.notification.additionalData.ContainsKey("Date"))
                {
                    // The Date value is parsed with the current culture; when it is absent, the
                    // opening time is used.
                    dtime = Convert.ToDateTime(result.notification.additionalData["Date"].ToString());
                }
                RedirectPages(new AdditionalData
                {
                    PageType = result.notification.additionalData["PageType"].ToString(),
                    Page = result.notification.additionalData["Page"].ToString(),
                    Category = result.notification.additionalData["Category"].ToString(),
                    ContentType = result.notification.additionalData["ContentType"].ToString(),
                    ContentId = result.notification.additionalData["ContentId"].ToString(),
                    Date = dtime
                });
            }
        }

        /// <summary>
        /// Method that receives notifications even if the app is in the foreground
        /// </summary>
        private Notification OnHandleNotificationReceived(Notification notification)
        {
            // Outside section 3 the badge is refreshed from the server, while inside it the page
            // is asked to reload. The notification is returned to the SDK unchanged.
            if (_sectionService.GetSelectedSection() != 3)
                LoadBadgeIOs();
            else
                MessagingCenter.Send(this, "LoadMessages", "");
            return notification;
        }
        

        #endregion
    }
}
