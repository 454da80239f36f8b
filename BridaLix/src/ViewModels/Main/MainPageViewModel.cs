/*
 * Runs the main shell. At construction it loads the general configuration, makes sure a local
 * badge record exists, and fetches the notifications posted since the last stored message time to
 * set the badge of section 3. It then attaches the OneSignal push handlers. "CargarBadge" messages
 * from either App or ShereLifeCycle rerun the badge and config loads, except for one message that
 * is skipped right after a push is opened. Opened pushes are turned into an AdditionalData and
 * routed by RedirectPages. Received pushes refresh the badge and send a reload message chosen by
 * the current page.
 */
using BridaLix.Helpers;
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.ShereClass;
using BridaLix.Services;

using OneSignalSDK.Xamarin;
using OneSignalSDK.Xamarin.Core;
using OneSignalSDK.Xamarin.Core.OneSignalSDKInternal;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Xamarin.Forms;

using Notification = OneSignalSDK.Xamarin.Core.Notification;

namespace BridaLix.ViewModels.Main
{
    public class MainPageViewModel : ObservableObject
    {
        #region [FIELD]

        private bool _ShowSecurityIntefaz;
        private bool _showResidentsIntefaz;
        private bool _showAdministratorIntefaz;
        /// <summary>
        /// Starts true. OnHandleNotificationOpened sets it false, and the next "CargarBadge"
        /// message from either sender then only resets it to true and is otherwise ignored.
        /// </summary>
        private bool _allowReciveNotification;
        private string _usuario;
        private string _codigo;
        private string _codigoFacebook;
        private string _webBridalixUrl;
        /// <summary>
        /// Replaced with a fresh instance in InitBadgeRepository and again on every LoadBadgeIOs
        /// call, so each load reads the stored record anew.
        /// </summary>
        private NotifyBadgeRepository _badgeRepository;
        /// <summary>
        /// Created only in InitBadgeRepository. LoadBadgeIOs reads it after its request returns, so
        /// InitBadgeRepository has to run before any badge load.
        /// </summary>
        private NotifyRepository _notifyRepository;
        private readonly DialogService _DialogService = new DialogService();
        private PermissionsRepository permissionsRepo;

        #endregion [FIELD]

        #region [VARIABLES]

        public string WebBridalixUrl
        {
            get { return _webBridalixUrl; }
            set
            {
                SetProperty(ref _webBridalixUrl, value);
            }
        }

        public bool ShowSecurityIntefaz
        {
            get { return _ShowSecurityIntefaz; }
            set
            {
                SetProperty(ref _ShowSecurityIntefaz, value);
            }
        }

        public bool ShowResidentsIntefaz
        {
            get { return _showResidentsIntefaz; }
            set
            {
                SetProperty(ref _showResidentsIntefaz, value);
            }
        }

        public bool ShowAdministratorIntefaz
        {
            get { return _showAdministratorIntefaz; }
            set
            {
                SetProperty(ref _showAdministratorIntefaz, value);
            }
        }

        #endregion [VARIABLES]

        #region [COMMAND]

        public Command NavigateToNewAvisitCommand { get; set; }
        public Command NavigateToAchievementViewCommand { get; set; }
        public Command NavigateToMessagesViewCommand { get; set; }
        public Command NavigateToPanicPageCommand { get; set; }
        public Command DeleteLocalNotificationCommand { get; set; }
        public ISectionService _sectionService { get; set; }
        public INavigation Navigation { get; set; }
        public IConfigService _ConfigService { get; set; }
        public IDialogService Dialog { get; set; }

        #endregion [COMMAND]

        #region [CONSTRUCTOR]

        public MainPageViewModel(INavigation navigation,
            ISectionService sectionService, IConfigService configService, IDialogService dialog) : base(false)
        {
            Navigation = navigation;
            _sectionService = sectionService;
            _ConfigService = configService;
            Dialog = dialog;
            _allowReciveNotification = true;

            _codigo = App.LocalStringStorage.GetLocalData("CodigoRegistro");
            _codigoFacebook = App.LocalStringStorage.GetLocalData("FacebookUserCode");


            permissionsRepo = new PermissionsRepository();
            NavigateToNewAvisitCommand = new Command(async () => await NavigateToNewVisit());
            NavigateToAchievementViewCommand = new Command(async () => await NavigateToAchievementView());
            NavigateToMessagesViewCommand = new Command(async () => await NavigateToMessagesView());
            NavigateToPanicPageCommand = new Command(async () => await NavigateToPanicPage());
            DeleteLocalNotificationCommand = new Command(() => DeleteLocalNotification());
            // Both subscriptions use the same message name but different sender types, and run the
            // same body. The loads they call are async void, so each message starts a request and
            // returns without waiting for it.
            MessagingCenter.Subscribe<App, string>(this, "CargarBadge", async (sender, arg) =>
            {
                if (!_allowReciveNotification)
                {
                    _allowReciveNotification = true;
                    return;
                }

                LoadBadgeIOs();
                LoadGenralConfigsIOs();
            });
            MessagingCenter.Subscribe<ShereLifeCycle, string>(this, "CargarBadge", async (sender, arg) =>
            {
                if (!_allowReciveNotification)
                {
                    _allowReciveNotification = true;
                    return;
                }
                LoadBadgeIOs();
                LoadGenralConfigsIOs();
            });
            // Runs last, so the commands and both subscriptions already exist when the first loads
            // start.
            SetUpInitParamaters();
        }

        #endregion [CONSTRUCTOR]

        #region [METHODS]

        /// <summary>
        /// The order matters. InitBadgeRepository creates _notifyRepository, which LoadBadgeIOs
        /// needs, and seeds the record whose LastMessageDate the badge query is built from.
        /// </summary>
        public void SetUpInitParamaters()
        {
            LoadGenralConfigsIOs();
            InitBadgeRepository();
            LoadBadgeIOs();
            InitNotifications();
        }

        /// <summary>
        /// On first run there is no stored record. A new one is saved with both dates set to now
        /// and both counts at zero, so the first badge query only asks for messages after this
        /// moment. The section 3 badge is also cleared.
        /// </summary>
        public void InitBadgeRepository()
        {
            _badgeRepository = new NotifyBadgeRepository();
            _notifyRepository = new NotifyRepository();
            if (_badgeRepository.NotifyData == null)
            {
                //Create data
                NotifyBadgeModel _notifyBadge = new NotifyBadgeModel();
                _notifyBadge.Joindate = DateTime.Now;
                _notifyBadge.LastMessageDate = DateTime.Now;
                _notifyBadge.MessegeNoViewCount = 0;
                _notifyBadge.MessegeViewCount = 0;
                _badgeRepository.SaveData(_notifyBadge);
                if (_sectionService != null)
                {
                    _sectionService.ClearSectionBadge(3);
                }
            }
        }

        /// <summary>
        /// Fire and forget. The only result is App.LoginUserStatus.configsGenerales. A 401 hands a
        /// retry of this same method to App.Logout.CheckToken, with ErrorToken for the failure
        /// path. A status of 0 means no HTTP response came back. That case flags the connection
        /// object as not responding and stores the fixed defaults. Any other status stores the same
        /// defaults without changing that flag.
        /// </summary>
        public async void LoadGenralConfigsIOs()
        {
            HttpHelper<ConfigsGeneralesModel> service = new HttpHelper<ConfigsGeneralesModel>();

            // Taken before the request so that its IsServerResponding flag can be set when the
            // status comes back as 0.
            Existeconexion config = _ConfigService.GetConection();
            ConfigsGeneralesModel RestConfiguraciones = await service.GetRestServiceDataAsync("ConfigsGenerales");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                App.LoginUserStatus.configsGenerales = RestConfiguraciones;
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
            {
                App.Logout.CheckToken(() => LoadGenralConfigsIOs(), new Action<int>(ErrorToken));
            }
            else if ((int)service.StatusServer.StatusCode == 0)
            {
                config.IsServerResponding = false;
                App.LoginUserStatus.configsGenerales = new ConfigsGeneralesModel()
                {
                    HabilitarAperturasRemotas = false,
                    IngresosEgresosResidente = false,
                    PermitirCamarasResidentes = false,
                    MostrarDescripcionBotonesApertura = false,
                    NumeroUsosQr = 1,
                     TomarEnCuentaCargosAnteriores = true

                };

            }
            else
            {
                App.LoginUserStatus.configsGenerales = new ConfigsGeneralesModel()
                {
                    HabilitarAperturasRemotas = false,
                    IngresosEgresosResidente = false,
                    PermitirCamarasResidentes = false,
                    MostrarDescripcionBotonesApertura = false,
                    NumeroUsosQr = 1,
                    TomarEnCuentaCargosAnteriores = true
                };
            }

        }
        /// <summary>
        /// Failure callback for CheckToken. It ignores state and stores fallback defaults with
        /// remote openings, resident entries and exits, and resident cameras all off, and one QR
        /// use.
        /// </summary>
        public void ErrorToken(int state)
        {
            App.LoginUserStatus.configsGenerales = new ConfigsGeneralesModel()
            {
                HabilitarAperturasRemotas = false,
                IngresosEgresosResidente = false,
                PermitirCamarasResidentes = false,
                MostrarDescripcionBotonesApertura = false,
                NumeroUsosQr = 1
            };
        }

        /// <summary>
        /// Builds the query from the stored LastMessageDate plus one second, formatted by
        /// ConvertToServerDateString. The badge is the local count plus the number of posts
        /// returned. For example, 2 stored unread and 3 fetched gives 5. When posts arrive, the
        /// stored date moves forward so the next call starts after them.
        /// </summary>
        public async void LoadBadgeIOs()
        {
            _badgeRepository = new NotifyBadgeRepository();

            string url;
            if (_badgeRepository.NotifyData != null)
            {
                DateTime lastMessageDate = _badgeRepository.NotifyData.LastMessageDate;
                url = "Notificaciones/seleccion/1/" + ConvertToServerDateString(lastMessageDate.AddSeconds(1));
            }
            else
            {
                url = "";
            }

            // With no stored record the URL stays empty and no request or badge update happens.
            if (url != "")
            {
                HttpHelper<List<Post>> service = new HttpHelper<List<Post>>();
                Existeconexion config = _ConfigService.GetConection();
                List<Post> _postList = await service.GetRestServiceDataAsync(url);
                // Read before the status check. On a failed request the badge below is still set,
                // using just this local count.
                int finalBadge = _notifyRepository.GetBadgeCount();
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    if (_postList.Count > 0)
                    {
                        finalBadge += _postList.Count;
                        // The new LastMessageDate comes from the first post in the order the
                        // server returned them, before the ascending sort below.
                        _badgeRepository.NotifyData.LastMessageDate = _postList[0].When;
                        _badgeRepository.UpdateLastDate();

                        // Saved as a sorted copy, oldest first, and the original list is left
                        // untouched.
                        List<Post> orderPosts = new List<Post>(_postList);
                        orderPosts = orderPosts.OrderBy(x => x.When).ToList();
                        _notifyRepository.SaveList(orderPosts);
                    }
                    // Set back to true only on a 200. LoadGenralConfigsIOs is the one that sets it
                    // to false.
                    config.IsServerResponding = true;
                }

                // Runs for every status. If section 3 is not on screen its badge is updated. If it
                // is on screen, the message list is told to reload local messages instead.
                if (_sectionService.GetSelectedSection() != 3)
                {
                    _sectionService.SetSectionBadge(3, finalBadge);
                }
                else
                {
                    MessagingCenter.Send(this, "LoadLocalMessages", "");
                }
            }
        }

        public void DeleteLocalNotification()
        {
            MessagingCenter.Send(this, "DeleteLocalNotification", "");
        }

        #endregion [METHODS]

        #region [COMMANDS]

        /// <summary>
        /// Any exception from the push is caught and ignored, so a failed navigation leaves the
        /// user on the current page.
        /// </summary>
        public async Task NavigateToNewVisit()
        {
            try
            {
                if (Navigation != null)
                {
                    await Navigation.PushAsync(new NewVisitPage(), true);
                }
            }
            catch (Exception)
            {

            };
        }

        public async Task NavigateToPanicPage()
        {
            if (Navigation != null)
            {
                await Navigation.PushAsync(new PanicPage(), true);
            }
        }

        public async Task NavigateToAchievementView()
        {
            if (Navigation != null)
            {
                
                await Navigation.PushAsync(new AchievementView(), true);
            }
        }

        public async Task NavigateToMessagesView()
        {
            if (Navigation != null)
            {
            }
        }

        /// <summary>
        /// Async void, so callers do not wait for navigation. The "NoMain" pages are picked by
        /// Data.Page. The "Main" check below is a separate if, not an else. For "Notifications" it
        /// either switches to section 3 or, when that section is already selected, reloads the
        /// badge.
        /// </summary>
        public async void RedirectPages(AdditionalData Data)
        {
            if (Data.PageType == "NoMain")
            {
                switch (Data.Page)
                {
                    case "NotificationsItemCasetaPage":
                        {
                            string titleNotify = "";
                            string backgroundImage = "";
                            string authorNotify = "";
                            string avatar = "";
                            string title = "";
                            // ContentType values "1" to "4" choose the text and icons. Any other
                            // value leaves all five strings empty, and the page still opens with
                            // that blank post.
                            switch (Data.ContentType)
                            {
                                case "1":
                                    titleNotify = "¡Su comida ha llegado!";
                                    backgroundImage = "NComidaIcon";
                                    authorNotify = "Comida";
                                    avatar = "FoodNotifyIcon";
                                    title = "Aviso de caseta";
                                    break;

                                case "2":
                                    titleNotify = "¡Su visita ha llegado!";
                                    backgroundImage = "NVisitaIcon";
                                    authorNotify = "Visita";
                                    avatar = "VisitNotifyIcon";
                                    title = "Aviso de caseta";
                                    break;

                                case "3":
                                    titleNotify = "¡Llegó un paquete para usted!";
                                    backgroundImage = "NPaqueteIcong";
                                    authorNotify = "Paquete";
                                    avatar = "PackageNotifyIcon";
                                    title = "Aviso de caseta";
                                    break;
                                case "4":
                                    titleNotify = "Estimado residente, se le informa que el camión recolector de basura acaba de entrar al fraccionamiento.";
                                    backgroundImage = "NBasuraIcon";
                                    authorNotify = "";
                                    avatar = "ComiteNotifyIcon";
                                    title = "Recolleción de basura";
                                    break;
                            }

                            // Built only from the fields chosen above plus Data.Date. Color is
                            // fixed for every caseta notice.
                            var item = new Post
                            {
                                Title = title,
                                Color = "#35B07A",
                                Author = authorNotify,
                                Avatar = avatar,
                                Body = titleNotify,
                                HasImage = false,
                                BackgroundImage = backgroundImage,
                                When = Data.Date
                            };
                            // Section 3 is selected before the modal is pushed, so closing the
                            // modal returns to the notifications section.
                            _sectionService.SelectSection(3);
                            await Navigation.PushModalAsync(new NotificationsItemCasetaPage(item), true);
                            break;
                        }
                    case "NotificationsItemPanicGuardPage":
                        {
                            _sectionService.SelectSection(3);
                            var item = new Post
                            {
                                Title = "Botón de emergencia activado",
                                Color = "#DE3B2E",
                                Author = "¡Emergencia!",
                                Avatar = "EmergencyNotifyIcon",
                                Body = "El guardia de seguridad ha activado una alerta de emergencia en caseta, reguárdate en tu hogar y comunícate a caseta para saber que todo esté bien.",
                                HasImage = false,
                                When = Data.Date
                            };
                            await Navigation.PushModalAsync(new NotificationItemPanicGuardPage(item), true);
                            break;
                        }
                    case "NotificationsItemPanicPage":
                        {
                            _sectionService.SelectSection(3);
                            // ContentId must parse as a long; otherwise no item page is opened.
                            if (long.TryParse(Data.ContentId, out long contentId))
                            {
                                await Navigation.PushModalAsync(new NotificationsItemPanicPage(contentId), true);
                            }
                            break;
                        }
                    case "NotificationQuizPage":
                        {
                            await Navigation.PushAsync(new QuizPage(), true);
                            break;
                        }
                    case "NotificationIncidentsPage":
                        {
                            await Navigation.PushAsync(new Views.Incidents.IncidentsPage(), true);
                            break;
                        }
                    case "NotificationBillsPage":
                        {
                            await Navigation.PushAsync(new BillsPage());
                            break;
                        }
                    case "NotificationContributionsBillsPage":
                        {
                            await Navigation.PushAsync(new Views.ComprobantesAportaciones.ComprobantesAportacionesPage());
                            break;
                        }
                    case "NotificationMyReservationPage":
                        {
                            await Navigation.PushAsync(new MyReservations(), true);
                            break;
                        }

                    // EventPage, and any unknown page name, only switch to section 3 without
                    // pushing a page.
                    case "EventPage":
                        {
                            _sectionService.SelectSection(3);
                            break;
                        }
                    default:
                        {
                            _sectionService.SelectSection(3);
                            break;
                        }
                }
            }

            if (Data.PageType == "Main")
            {
                if (Data.Page == "Notifications")
                {
                    if (_sectionService.GetSelectedSection() != 3)
                    {
                        _sectionService.SelectSection(3);
                    }
                    else
                    {
                        LoadBadgeIOs();
                    }
                }
            }
        }

        /// <summary>
        /// Builds yyyy-MM-ddTHH:mm:ss by hand. Each component shorter than two characters gets a
        /// leading zero. For example, hour 7, minute 5 and second 9 give T07:05:09. The year is
        /// written unpadded, and no time zone offset is added to the local time.
        /// </summary>
        private string ConvertToServerDateString(DateTime dtime)
        {
            var month = dtime.Month.ToString().Length > 1 ? dtime.Month.ToString() : $"0{dtime.Month.ToString()}";
            var day = dtime.Day.ToString().Length > 1 ? dtime.Day.ToString() : $"0{dtime.Day.ToString()}";
            var hour = dtime.Hour.ToString().Length > 1 ? dtime.Hour.ToString() : $"0{dtime.Hour.ToString()}";
            var min = dtime.Minute.ToString().Length > 1 ? dtime.Minute.ToString() : $"0{dtime.Minute.ToString()}";
            var seg = dtime.Second.ToString().Length > 1 ? dtime.Second.ToString() : $"0{dtime.Second.ToString()}";
            return $"{dtime.Year}-{month}-{day}T{hour}:{min}:{seg}";
        }

        /// <summary>
        /// PageType and Date must both be present and non-null, since ToString is called on them
        /// before any null check. Any exception, including a Date that Convert.ToDateTime cannot
        /// parse in the current culture, is dropped by the empty catch and nothing is opened.
        /// </summary>
        public void OnHandleNotificationOpened(NotificationOpenedResult result)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(result.notification.additionalData["PageType"].ToString()))
                {
                    DateTime Date = DateTime.Now;
                    // Cleared before routing, so the next "CargarBadge" message does not reload
                    // the badge and configs a second time.
                    _allowReciveNotification = false;
                    if (!string.IsNullOrWhiteSpace(result.notification.additionalData["Date"].ToString()))
                    {
                        Date = Convert.ToDateTime(result.notification.additionalData["Date"].ToString());
                    }
                    RedirectPages(new AdditionalData()
                    {
                        PageType = result.notification.additionalData["PageType"] != null ? result.notification.additionalData["PageType"].ToString() : "",
                        Page = result.notification.additionalData["Page"] != null ? result.notification.additionalData["Page"].ToString() : "",
                        Category = result.notification.additionalData["Category"] != null ? result.notification.additionalData["Category"].ToString() : "",
                        ContentType = result.notification.additionalData["ContentType"] != null ? result.notification.additionalData["ContentType"].ToString() : "",
                        ContentId = result.notification.additionalData["ContentId"] != null ? result.notification.additionalData["ContentId"].ToString() : "",
                        Date = Date
                    });
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs for a push that arrives while the app is running, and returns the same notification
        /// object it received. On the notifications page only "LoadMessages" is sent and the badge
        /// is not reloaded. On any other page the badge is reloaded and, for the pages listed
        /// below, a page-specific reload message is sent.
        /// </summary>
        private Notification OnHandleNotificationReceived(Notification notification)
        {
            AppPages _page = _sectionService.GetCurrentPage();
            if (_page != AppPages.NotificationPage)
            {
                LoadBadgeIOs();

                switch (_page)
                {
                    case AppPages.FinancePage:
                    case AppPages.SurveyPage:
                    case AppPages.ShareAreaPage:
                        break;
                    case AppPages.HomePage:
                        MessagingCenter.Send(this, "LoadHomeMessages", "");
                        break;
                    case AppPages.IncidentsPage:
                        MessagingCenter.Send(this, "RecargarIncidentes", "");
                        break;
                    case AppPages.IncidentDetailsPage:
                        MessagingCenter.Send(this, "RecargarIncidente", "");
                        break;
                    case AppPages.BillsPage:
                        MessagingCenter.Send(this, "RecargarComprobantes", "");
                        break;
                    case AppPages.BillDetailsPage:
                        MessagingCenter.Send(this, "RecargarComprobante", "");
                        break;

                    default:
                        break;
                }
            }
            else
            {
                MessagingCenter.Send(this, "LoadMessages", "");
            }

            return notification;
        }

        /// <summary>
        /// Reads the device's OneSignal user id right away and stores it in App.Conexion. It then
        /// posts the id to the server on a background task. The id is saved locally as "PlayerId"
        /// only after a 200, and there is no retry after a failure.
        /// </summary>
        private void GetOneSignalPlayerId()
        {
            string playerID = OneSignal.Default.DeviceState.userId;
            App.Conexion.OneSignalId = playerID;
            Task.Run(async () =>
            {
                HttpHelper<RegisterOneSignalModel> service = new HttpHelper<RegisterOneSignalModel>();
                RegisterOneSignalModel reg = new RegisterOneSignalModel()
                {
                    OneSignal = playerID
                };
                await service.PostServiceDataNoReturnAsync("Account/RegisterOneSignal", reg);
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    await App.LocalStringStorage.SaveLocalData("PlayerId", playerID);
                }
            });
        }

        /// <summary>
        /// Static so that a new instance can find the one whose handlers are currently attached.
        /// </summary>
        static MainPageViewModel _notificationsOwner;

        public void InitNotifications()
        {
            // The handlers are attached after Initialize and then the device id is registered;
            // a shell built after signing in again takes them over from the earlier one.
            OneSignal.Default.Initialize("YOUR_ONESIGNAL_APP_ID");
            // Without detaching, the earlier instance would keep handling pushes, and the event
            // subscription would keep that instance alive.
            if (_notificationsOwner != null)
            {
                OneSignal.Default.NotificationOpened -= _notificationsOwner.OnHandleNotificationOpened;
                OneSignal.Default.NotificationWillShow -= _notificationsOwner.OnHandleNotificationReceived;
            }
            _notificationsOwner = this;
            OneSignal.Default.NotificationOpened += OnHandleNotificationOpened;
            OneSignal.Default.NotificationWillShow += OnHandleNotificationReceived;
            GetOneSignalPlayerId();
        }

        #endregion [COMMANDS]
    }
}
