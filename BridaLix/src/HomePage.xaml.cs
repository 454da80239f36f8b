/*
 * Drives the home section: it fetches the home summary for the logged-in device, turns it into
 * status flags, access-control widgets, PIN/intercom cards and a guard-record switch, then fills a
 * two-item notification preview from a local repository. OnAppearingView should run first, because
 * it stores the section navigator and the user name that LoadNotifications later reads.
 * LoadHomeData is the central path, and the constructor's messages, the refresh gesture and the
 * retry button all re-enter it or one of its parts. The _skipSw flag is shared by LoadHomeData,
 * Switch_Toggled and GuardRecordRes so that setting SwToogle from code does not run the
 * confirmation and save logic again.
 */
using System;
using System.Collections.Generic;
using System.Net;
using BridaLix.Data;
using BridaLix.Models;
using BridaLix.Repositories;
using BridaLix.Resx;
using BridaLix.Services;
using BridaLix.ShereClass;
using BridaLix.ViewModels.Main;
using BridaLix.Views.Contributions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentView
    {
        /// <summary>
        /// User name read from local storage in OnAppearingView and passed to the notification
        /// repository; it stays null until OnAppearingView has run.
        /// </summary>
        private string _userName;
        /// <summary>
        /// The two access templates are kept in fields so RestoreAccessControl can cancel a pending
        /// remote open on whichever one was built by the last home load.
        /// </summary>
        private AccessItem3Template _accessTemplate3;
        private AccessTemplate _accessTemplate;
        private bool isPayOk;
        private bool isUserOk;
        private string[] _notifyLabel;
        private DialogService dialogService;
        private List<Post> _notifications;
        private bool _noContentNotifications;
        private bool _isPin;
        private bool _noConexion;
        private bool _isLoading;
        private bool _showBadRequest;
        private bool _hideItems;
        private double _accessHeight;
        private string _overPay;
        private bool _hasOverPay;
        private bool _showLastDayPay;
        /// <summary>
        /// While true, Switch_Toggled ignores toggles. It is raised before SwToogle is changed from
        /// code, either when it is loaded or when it is reverted, and cleared afterwards.
        /// </summary>
        private bool _skipSw;
        private bool _swToogle;
        private bool _isMainAccount;
        private ConfiguracionFamiliaModel _configuracionFamilia;
        private bool _configLoading;
        private bool _isInterPhone;
        private bool _isKeyBoard;
        private double _accessConfigHeight;
        private bool _isRefreshing;
        private int _keyBoardHeight;
        /// <summary>
        /// Monthly opening quota from the last home load, used as the denominator of the ring
        /// percentage in the UpdateOpens handler. It is only assigned when FamilyDebit.Estado is
        /// true, so otherwise it keeps its earlier value, or 0.
        /// </summary>
        private long _aperturasMes;
        private FamilyDebitModel _familyDebit;

        /// <summary>
        /// Each property in this block stores its backing field and raises OnPropertyChanged, so
        /// bindings on this view see the new value.
        /// </summary>
        public int KeyBoardHeight
        {
            get => _keyBoardHeight;
            set
            {
                _keyBoardHeight = value;
                OnPropertyChanged();
            }
        }
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged();
            }
        }
        
        public double AccessConfigHeight
        {
            get => _accessConfigHeight;
            set
            {
                _accessConfigHeight = value;
                OnPropertyChanged();
            }
        }

        public bool IsKeyBoard
        {
            get => _isKeyBoard;
            set
            {
                _isKeyBoard = value;
                OnPropertyChanged();
            }
        }
        
        public bool IsInterPhone
        {
            get => _isInterPhone;
            set
            {
                _isInterPhone = value;
                OnPropertyChanged();
            }
        }

        public bool ConfigLoading
        {
            get => _configLoading;
            set
            {
                _configLoading = value;
                OnPropertyChanged();
            }
        }

        public bool IsMainAccount
        {
            get => _isMainAccount;
            set
            {
                _isMainAccount = value;
                OnPropertyChanged();
            }
        }

        public bool ShowLastDayPay
        {
            get => _showLastDayPay;
            set
            {
                _showLastDayPay = value;
                OnPropertyChanged();
            }
        }

        public string OverPay
        {
            get => _overPay;
            set
            {
                _overPay = value;
                OnPropertyChanged();
            }
        }
        public bool HasOverPay
        {
            get => _hasOverPay;
            set
            {
                _hasOverPay = value;
                OnPropertyChanged();
            }
        }

        public double AccessHeight
        {
            get => _accessHeight;
            set
            {
                _accessHeight = value;
                OnPropertyChanged();
            }
        }
        public bool HideItems
        {
            get => _hideItems;
            set
            {
                _hideItems = value;
                OnPropertyChanged();
            }
        }
        public bool NoConexion
        {
            get => _noConexion;
            set
            {
                _noConexion = value;
                OnPropertyChanged();
            }
        }
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                OnPropertyChanged();
            }
        }
        public bool ShowBadRequest
        {
            get => _showBadRequest;
            set
            {
                _showBadRequest = value;
                OnPropertyChanged();
            }
        }  
        public bool IsPin
        {
            get => _isPin;
            set
            {
                _isPin = value;
                OnPropertyChanged();
            }
        } 
        public bool NoContentNotifications
        {
            get => _noContentNotifications;
            set
            {
                _noContentNotifications = value;
                OnPropertyChanged();
            }
        }
        public bool IsPayOk
        {
            get => isPayOk;
            set
            {
                isPayOk = value;
                OnPropertyChanged();
            }
        }
        public bool IsUserOk
        {
            get => isUserOk;
            set
            {
                isUserOk = value;
                OnPropertyChanged();
            }
        }
        public bool SwToogle
        {
            get => _swToogle;
            set
            {
                _swToogle = value;
                OnPropertyChanged();
            }
        }
        public string[] NotifyLabel
        {
            get => _notifyLabel;
            set
            {
                _notifyLabel = value;
                OnPropertyChanged();
            }
        }
        public FamilyDebitModel FamilyDebit
        {
            get => _familyDebit;
            set
            {
                _familyDebit = value;
                OnPropertyChanged();
            }
        }
        public ConfiguracionFamiliaModel ConfiguracionFamilia
        {
            get => _configuracionFamilia;
            set
            {
                _configuracionFamilia = value;
                OnPropertyChanged();
            }
        }
        public List<Post> Notifications
        {
            get => _notifications;
            set
            {
                _notifications = value;
                OnPropertyChanged();
            }
        } 
        /// <summary>
        /// Section navigator passed into OnAppearingView; it may be null, and Notifications_Tapped
        /// then does nothing.
        /// </summary>
        public SectionService Section { get; set; }

        public HomePage()
        {
            InitializeComponent();

            dialogService = new DialogService();

            // The subscriptions use this view as the subscriber; each message only reloads or
            // resets the part of the screen it concerns.
            MessagingCenter.Subscribe<MainPageViewModel, string>(this, "LoadHomeMessages", (sender, arg) =>
            {
                LoadNotifications();
            });

            // The PIN refresh and the access reset are each subscribed twice, once for messages
            // sent by App and once for messages sent by ShereLifeCycle, since MessagingCenter
            // matches on the sender type.
            MessagingCenter.Subscribe<App, string>(this, "GetPin", (sender, arg) =>
            {
                LoadPin();
            });
            MessagingCenter.Subscribe<ShereLifeCycle, string>(this, "GetPin", (sender, arg) =>
            {
                LoadPin();
            });

            MessagingCenter.Subscribe<App, string>(this, "RestoreAccessControl", (sender, arg) =>
            {
                RestoreAccessControl();
            });
            MessagingCenter.Subscribe<ShereLifeCycle, string>(this, "RestoreAccessControl", (sender, arg) =>
            {
                RestoreAccessControl();
            });

            // Updates the ring from an opening count pushed by the access model. The percentage
            // uses long integer division, so 3 openings against a quota of 10 gives 30, and 7
            // against 9 gives 77. With a quota of 0 only the label changes and the ring value
            // keeps its earlier value.
            MessagingCenter.Subscribe<AccesosHomeModel, long>(this, "UpdateOpens", (sender, arg) =>
            {
                long movCount = arg;
                ringCount.RingChartValueLabel = movCount.ToString();
                if (_aperturasMes > 0)
                {
                    ringCount.Value = movCount * 100 / _aperturasMes;
                }
            });
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            LoadHomeData();
        }

        /// <summary>
        /// Jumps to section index 3 of the navigator set in OnAppearingView.
        /// </summary>
        private void Notifications_Tapped(object sender, EventArgs e)
        {
            if (Section != null)
            {
                Section.SelectSection(3);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// Navigates only after the general configuration has been loaded, which LoadHomeData marks
        /// on App.LoginUserStatus. The contributions-mode flag then chooses between the
        /// contributions page and the payments page.
        /// </summary>
        private async void Pays_Tapped(object sender, EventArgs e)
        {
            if (App.LoginUserStatus.configsGenerales != null && App.LoginUserStatus.EstaCargadaConfiguracionGeneral)
            {
                if (App.LoginUserStatus.configsGenerales.ActivarModoAportacion)
                {
                    await Navigation.PushAsync(new ContributionsPage(), true);
                }
                else
                {
                    await Navigation.PushAsync(new PagosPage(), true);
                }
            }
        }

        /// <summary>
        /// Handles the guard-record switch. A main account turning it off must confirm first, and
        /// the dialog result goes to GuardRecordRes. Turning it on saves straight away. A non-main
        /// account sees a permission message and the switch is set back.
        /// </summary>
        async void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                if (!_skipSw)
                {
                    if (IsMainAccount)
                    {
                        // The confirmation is asked only when the new value is false; enabling
                        // skips it and calls GuardRecordRes with res already true.
                        if (!e.Value) await dialogService.ShowMessageConfirm("Al desactivar los registros de caseta el guardia no podrá registrar visitas, paqueterías, servicios generales en su domicilio", "¿Está seguro de desactivar los registros de caseta?", "Sí", "No", x =>
                        {
                            GuardRecordRes(x, e.Value);
                        });

                        else GuardRecordRes(true, e.Value);
                    }
                    else
                    {
                        await dialogService.ShowMessage(AppResources.MainAccountPermission, AppResources.MessageDialogTitle);
                        // Raise the skip flag before reverting SwToogle, so that a Toggled event
                        // caused by the revert is ignored rather than handled as a user change.
                        _skipSw = true;
                        SwToogle = !e.Value;
                    }
                }
                // Cleared again here and in finally, so the next real user toggle is processed.
                _skipSw = false;
            }
            catch
            {
                // Any exception shows a generic error and puts the switch back to its state before
                // the toggle.
                await dialogService.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                _skipSw = false;
                SwToogle = !e.Value;
            }
            finally
            {
                _skipSw = false;
                ConfigLoading = false;
            }
        }

        /// <summary>
        /// Saves the switch state or rolls it back. res is the confirmation result and sw is the
        /// value the user toggled to. If res is false the switch is reverted without a request.
        /// Otherwise ConfiguracionFamilia is posted with Visitas taken from SwToogle. For example,
        /// if the user turns the switch off (sw false) and the server answers with an error,
        /// SwToogle is set back to true.
        /// </summary>
        async void GuardRecordRes(bool res, bool sw)
        {
            if (res)
            {
                ConfigLoading = true;
                // The PIN/intercom area is hidden while the save is in progress; it is shown again
                // by the next LoadHomeData if the account has PIN or intercom enabled.
                IsKeyBoard = false;
                HttpHelper<ConfiguracionFamiliaModel> service = new HttpHelper<ConfiguracionFamiliaModel>();
                // Copies the switch's current value into the model before posting, so the server
                // receives what the user selected.
                ConfiguracionFamilia.Visitas = SwToogle;
                await service.PostServiceReturnJsonAsync("ConfigFamilia/EditarRegistroGuardias", ConfiguracionFamilia);
                if (service.StatusServer.StatusCode != HttpStatusCode.OK)
                {
                    // A status code of 0 is treated as no connection, and any other non-OK code as
                    // an unexpected error. Both revert the switch with the skip flag raised first.
                    if ((int)service.StatusServer.StatusCode == 0)
                    {
                        await dialogService.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                        _skipSw = true;
                        SwToogle = !sw;
                    }
                    else
                    {
                        await dialogService.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                        _skipSw = true;
                        SwToogle = !sw;
                    }
                }
            }
            else
            {
                _skipSw = true;
                SwToogle = !sw;
            }
        }

        /// <summary>
        /// Pull-to-refresh reloads everything; LoadHomeData sets IsRefreshing back to false at its
        /// start, so the refresh indicator stops while IsLoading shows progress.
        /// </summary>
        void RefreshView_Refreshing(object sender, EventArgs e)
        {
            LoadHomeData();
        }

        /// <summary>
        /// Must run before LoadHomeData can produce notifications, since it stores the navigator
        /// and the user name that LoadNotifications uses.
        /// </summary>
        public void OnAppearingView(SectionService sectionService = null)
        {
            Section = sectionService;
            _userName = App.LocalStringStorage.GetLocalData("UsuarioResidente");
            LoadHomeData();
        }

        /// <summary>
        /// Loads the home summary for App.DeviceLoginCode.deviceCode and rebuilds the screen state.
        /// An OK response sets the payment/user flags, the access ring and template, the
        /// PIN/intercom cards and the switch, then loads notifications. Unauthorized runs the token
        /// check and retries through a callback. Status 0 shows the no-connection state, and any
        /// other failure shows the bad-request state.
        /// </summary>
        public async void LoadHomeData()
        {
            try
            {
                HideItems = true;
                NoConexion = false;
                ShowBadRequest = false;
                IsRefreshing = false;
                IsLoading = true;
                // Raised for the whole load so that assigning SwToogle from the server data does
                // not trigger the save logic; finally clears it on every exit, including the early
                // logout return.
                _skipSw = true;
                // A fresh empty model is set until the server copy arrives, so GuardRecordRes does
                // not post a previous load's configuration.
                ConfiguracionFamilia = new ConfiguracionFamiliaModel();

                ConfigService configService = new ConfigService();
                HttpHelper<HomeModel> serviceHome = new HttpHelper<HomeModel>();
                var homeData = await serviceHome.GetRestServiceDataAsync("v1/home/" + App.DeviceLoginCode.deviceCode);
                if (serviceHome.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    HideItems = false;
                    bool containerAccess = true;
                    if (Xamarin.Forms.Device.RuntimePlatform == Device.iOS)
                    {
                        AccessConfigHeight = 140;
                    }
                    else
                    {
                        AccessConfigHeight = 190;
                    }

                    // General configuration from the response is cached globally; Pays_Tapped and
                    // ConfigService read it later. It also controls whether the visit-registration
                    // grid is visible.
                    if (homeData.ConfigsGenerales != null)
                    {
                        App.LoginUserStatus.configsGenerales = homeData.ConfigsGenerales;
                        grdConfigs.IsVisible = !homeData.ConfigsGenerales.DeshabilitarBotonRegistroVisitas;
                        App.LoginUserStatus.EstaCargadaConfiguracionGeneral = true;
                    }

                    // A rejected device code logs the user out and stops before any other home
                    // data is applied.
                    if (!homeData.UserState.deviceLoginCodeCorrecto)
                    {
                        App.Logout.LogOut(Navigation);
                        return;
                    }

                    ConfiguracionFamilia = homeData.ConfigFamilia;
                    SwToogle = ConfiguracionFamilia.Visitas;
                    FamilyDebit = homeData.FamilyDebit;
                    // Payment and user status table. With Estado true the user is OK, and the
                    // balance sign sets IsPayOk: negative means pending, zero or more means paid.
                    // Only a positive balance shows the overpay label. With Estado false and a
                    // negative balance, an agreement (Convenio) keeps the user OK but unpaid.
                    // Without an agreement, or with a balance of zero or more, the user is not OK
                    // and remote access is disabled.
                    if (FamilyDebit.Estado)
                    {
                        IsUserOk = true;
                        ShowLastDayPay = FamilyDebit.HasSanction;

                        _aperturasMes = homeData.Accessibility.AperturasMes;

                        if (FamilyDebit.Saldo < 0)
                        {
                            IsPayOk = false;
                        }
                        else
                        {
                            IsPayOk = true;

                            if (FamilyDebit.Saldo > 0)
                            {
                                HasOverPay = true;
                                double overPay = Math.Abs(FamilyDebit.Saldo);
                                // Formats the credit with the current culture's currency format
                                // followed by the resource text; for example a balance of 150
                                // becomes 150 formatted as currency, then the positive-balance
                                // label.
                                OverPay = $"{overPay:C} {AppResources.PositiveBalance}";
                            }
                            else
                            {
                                HasOverPay = false;
                            }
                        }
                    }
                    else
                    {
                        if (FamilyDebit.Saldo < 0)
                        {
                            if (FamilyDebit.Convenio)
                            {
                                IsUserOk = true;
                                IsPayOk = false;
                            }
                            else
                            {
                                IsUserOk = false;
                                IsPayOk = false;
                                containerAccess = false;
                                AccessHeight = 210;
                            }
                        }
                        else
                        {
                            IsUserOk = false;
                            IsPayOk = true;
                            containerAccess = false;
                            AccessHeight = 210;
                        }
                    }

                    var userCongig = configService.GetUserStatus();

                    // Remote opening is also disabled when the user's configuration turns it off
                    // or the home data lists no accesses.
                    if (!userCongig.configsGenerales.HabilitarAperturasRemotas || homeData.Accesos.Count == 0)
                    {
                        containerAccess = false;
                        AccessHeight = 210;
                    }

                    // An enabled ring shows used openings as a percentage of the monthly quota,
                    // guarded against a zero quota. A disabled ring is reset to 0 and drawn in
                    // gray.
                    if (containerAccess)
                    {
                        ringCount.RingChartValueLabel = homeData.Accessibility.Aperturas.ToString();
                        ringCount.Value = homeData.Accessibility.AperturasMes > 0
                            ? homeData.Accessibility.Aperturas * 100 / homeData.Accessibility.AperturasMes
                            : 0;
                        ringCount.ValueColor = Color.FromHex("#51a4db");
                        ringCount.RingChartTextColor = Color.FromHex("#407091");
                    }
                    else
                    {
                        ringCount.RingChartValueLabel = "0";
                        ringCount.Value = 0;
                        ringCount.ValueColor = Color.Gray;
                        ringCount.RingChartTextColor = Color.Gray;
                    }
                    // This runs after the earlier AccessHeight assignments, so the final height
                    // depends only on the access count: 210 for exactly one, 250 otherwise,
                    // including zero.
                    if (homeData.Accesos.Count == 1)
                    {
                        AccessHeight = 210;
                    }
                    else
                    {
                        AccessHeight = 250;
                    }
                    
                    // The model receives containerAccess, so the templates know whether remote
                    // opening is allowed, and it starts with the remaining openings from the
                    // response.
                    AccesosHomeModel model = new AccesosHomeModel(dialogService, homeData.Accesos, containerAccess);
                    model.AperturasRestantes = homeData.Accessibility.Aperturas;
                    // The grid is emptied before each load so only one access template is shown.
                    // The configuration flag picks the template with button descriptions or the
                    // plain one.
                    grdAccesos.Children.Clear();
                    if (userCongig.configsGenerales.MostrarDescripcionBotonesApertura)
                    {
                        _accessTemplate3 = new AccessItem3Template();
                        _accessTemplate3.SetBindig(model);
                        grdAccesos.Children.Add(_accessTemplate3);
                    }
                    else
                    {
                        _accessTemplate = new AccessTemplate();
                        _accessTemplate.SetBindig(model);
                        grdAccesos.Children.Add(_accessTemplate);
                    }
                    // A card is shown only when the feature is enabled in configuration and the
                    // response carries a non-empty value for it.
                    IsPin = userCongig.configsGenerales.UtilizarTecladoParaAcceso && !string.IsNullOrEmpty(homeData.Accessibility.PasswordTeclado);
                    IsInterPhone = userCongig.configsGenerales.HabilitarInterfon && !string.IsNullOrEmpty(homeData.Accessibility.CodigoInterfon);
                    // Margins are reset on every load because the branches below change them, and
                    // a previous load's layout would otherwise remain.
                    cardPin.Margin = new Thickness(10, 0, 5, 0);
                    cardInterPhone.Margin = new Thickness(5, 0, 10, 0);
                    // Layout cases: with both cards the intercom goes to column 1 and the PIN
                    // spans one column. With PIN only, the PIN spans two columns with a wider
                    // margin. With intercom only, the intercom moves to column 0 with a wider
                    // margin.
                    if (IsPin || IsInterPhone)
                    {
                        lblInterfone.Text = string.Format("{0:0000}", homeData.Accessibility.CodigoInterfon);

                        IsKeyBoard = true;
                        if (IsPin)
                        {
                            lblPin.Text = homeData.Accessibility.PasswordTeclado;
                            Grid.SetColumn(cardInterPhone, 1);
                        }
                        else
                        {
                            cardInterPhone.Margin = new Thickness(10, 0);
                            Grid.SetColumn(cardInterPhone, 0);
                        }
                        if (IsInterPhone)
                        {
                            lblInterfone.Text = homeData.Accessibility.CodigoInterfon.ToString();
                            Grid.SetColumnSpan(cardPin, 1);
                        }
                        else
                        {
                            Grid.SetColumnSpan(cardPin, 2);
                            cardPin.Margin = new Thickness(10, 0);
                        }
                    }
                    else
                    {
                        IsKeyBoard = false;
                    }
                    IsMainAccount = homeData.UserState.IsMainAccount;
                    LoadNotifications();
                }
                else
                {
                    // On Unauthorized, CheckToken gets a callback that calls LoadHomeData again.
                    if (serviceHome.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        App.Logout.CheckToken(() =>
                        {
                            LoadHomeData();
                        });
                    }
                    else
                    {
                        if ((int)serviceHome.StatusServer.StatusCode == 0)
                        {
                            NoConexion = true;
                        }
                        else
                        {
                            ShowBadRequest = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception hides the content and shows the bad-request state; finally still
                // clears IsLoading and the skip flag.
                HideItems = true;
                IsLoading = false;
                IsRefreshing = false;
                ShowBadRequest = true;
            }
            finally
            {
                IsLoading = false;
                _skipSw = false;
            }
        }

        /// <summary>
        /// Builds the notification preview. It asks the repository for two posts of the stored user
        /// and maps each category number to a localized label, using the label array's index for
        /// the post at the same position. Several categories share a label (6 and 8, 4 and 11, 12
        /// and 13), and unknown categories fall back to the notice label.
        /// </summary>
        public void LoadNotifications()
        {
            try
            {
                NotifyRepository repNoti = new NotifyRepository();
                Notifications = repNoti.GetLimitNotifications(2, _userName);
                string[] notifyLbl = new string[2];
                if (Notifications != null)
                {
                    if (Notifications.Count > 0)
                    {
                        NoContentNotifications = false;
                        var countPosts = Notifications.Count;

                        for (int i = 0; i < countPosts; i++)
                        {
                            // A post with a null or empty body gets an empty label instead of a
                            // category label.
                            if (Notifications[i].Body != "" && Notifications[i].Body!=null)
                            {
                                switch (Notifications[i].Category)
                                {
                                    case 1:
                                        notifyLbl[i] = AppResources.Notice;
                                        break;
                                    case 2:
                                        notifyLbl[i] = AppResources.Achievement;
                                        break;
                                    case 3:
                                        notifyLbl[i] = AppResources.Booth;
                                        break;
                                    case 4:
                                        notifyLbl[i] = AppResources.Emergency;
                                        break;
                                    case 5:
                                        notifyLbl[i] = AppResources.Poll;
                                        break;
                                    case 6:
                                        notifyLbl[i] = AppResources.Voucher;
                                        break;
                                    case 7:
                                        notifyLbl[i] = AppResources.Incident;
                                        break;
                                    case 8:
                                        notifyLbl[i] = AppResources.Voucher;
                                        break;
                                    case 9:
                                        notifyLbl[i] = AppResources.Area;
                                        break;
                                    case 10:
                                        notifyLbl[i] = AppResources.Visits;
                                        break;
                                    case 11:
                                        notifyLbl[i] = AppResources.Emergency;
                                        break;
                                    case 12:
                                        notifyLbl[i] = AppResources.Events;
                                        break;
                                    case 13:
                                        notifyLbl[i] = AppResources.Events;
                                        break;
                                    default:
                                        notifyLbl[i] = AppResources.Notice;
                                        break;
                                }
                            }
                            else
                            {
                                notifyLbl[i] = "";
                            }
                        }

                        // NotifyLabel is only replaced when posts exist; a null or empty list, or
                        // an exception, only sets NoContentNotifications and leaves the previous
                        // labels.
                        NotifyLabel = notifyLbl;
                    }
                    else
                    {
                        NoContentNotifications = true; ;
                    }
                }
                else
                {
                    NoContentNotifications = true;
                }
            }
            catch
            {
                NoContentNotifications = true;
            }
        }

        /// <summary>
        /// Refreshes the general configuration and, on OK, stores it and reloads the home data; any
        /// other status leaves everything unchanged and shows nothing.
        /// </summary>
        public async void LoadGenralConfigs()
        {
            HttpHelper<ConfigsGeneralesModel> service = new HttpHelper<ConfigsGeneralesModel>();
            var configsGeneralesResponse = await service.GetRestServiceDataAsync("ConfigsGenerales");
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                App.LoginUserStatus.configsGenerales = configsGeneralesResponse;
                LoadHomeData();
            }
        }

        /// <summary>
        /// Refreshes only the PIN label, and only when keyboard access is enabled in the stored
        /// user configuration; a non-OK response leaves the old PIN displayed.
        /// </summary>
        public async void LoadPin()
        {
            ConfigService configService = new ConfigService();
            if (configService.GetUserStatus().configsGenerales.UtilizarTecladoParaAcceso)
            {
                HttpHelper<FamilyStateModel> service = new HttpHelper<FamilyStateModel>();
                var response = await service.GetRestServiceDataAsync("home/Pin");
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    lblPin.Text = response.PasswordTeclado;
                }
            }
        }

        /// <summary>
        /// Either template may be null when it was never built, so each is cancelled through a
        /// null-conditional call.
        /// </summary>
        private void RestoreAccessControl()
        {
            _accessTemplate?.CancelRemoteOpen();
            _accessTemplate3?.CancelRemoteOpen();
        }
    }
}
