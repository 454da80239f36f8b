// Stand-in for the phone that hosts the app: boots Forms without renderers and answers what a user and the device answer.
using System.Diagnostics;
using System.Globalization;
using System.Text.Json;
using Plugin.Geolocator.Abstractions;
using Plugin.Media;
using Plugin.Permissions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using PluginPermission = Plugin.Permissions.Abstractions.Permission;
using PluginPermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace PhoneHost
{
    public sealed partial class Phone
    {
        private readonly HashSet<Page> shown = new HashSet<Page>();
        private readonly List<Page> shownOrder = new List<Page>();

        private Phone(string dataFolder)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            PicturesFolder = Path.Combine(DataFolder, "Pictures");
            CacheFolder = Path.Combine(DataFolder, "cache");
            Directory.CreateDirectory(DataFolder);
            Directory.CreateDirectory(PicturesFolder);
            Directory.CreateDirectory(CacheFolder);
            Ui = new UiThread();
        }

        public static Phone Current { get; private set; }

        /// <summary>The app's private data folder (files, databases, Application.Properties).</summary>
        public string DataFolder { get; }

        /// <summary>The phone's pictures folder (camera pictures, saved images).</summary>
        public string PicturesFolder { get; }

        public string CacheFolder { get; }

        public UiThread Ui { get; }

        public Application App { get; private set; }

        /// <summary>Addresses opened with Device.OpenUri.</summary>
        public List<string> OpenedUris { get; } = new List<string>();

        /// <summary>Set when the app asks to quit or the back key leaves it.</summary>
        public bool Quit { get; internal set; }

        /// <summary>How long a user action waits at most for the app to settle.</summary>
        public TimeSpan SettleTimeout { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>The screen size in device-independent units.</summary>
        public Size ScreenSize { get; set; } = new Size(392, 850);

        /// <summary>Boots the phone: Forms' platform services, system resources and properties store, and the device stand-ins, all on the given data folder; the phone's locale is es-MX unless given (or set in BRIDALIX_PHONE_LOCALE).</summary>
        public static Phone Boot(string dataFolder, string locale = null)
        {
            Current?.Shutdown();
            var culture = PhoneCulture(locale ?? Environment.GetEnvironmentVariable("BRIDALIX_PHONE_LOCALE") ?? "es-MX");
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            var phone = new Phone(dataFolder);
            Current = phone;
            phone.Ui.Invoke(() =>
            {
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = culture;
                Device.PlatformServices = new PlatformServices(phone);
                Ticker.SetDefault(null);
                Device.Info = new PhoneDeviceInfo(phone.ScreenSize);
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlags(new List<string>());
                PropertiesDeserializer.FilePath = Path.Combine(phone.DataFolder, "PropertyStore.forms");
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                DependencyService.Register<IDeserializer, PropertiesDeserializer>();
                phone.SubscribeDialogs();
            });
            phone.WireDevices();
            HttpTracker.Start();
            return phone;
        }

        /// <summary>The phone's language and region (without ICU data the invariant culture stands in).</summary>
        private static CultureInfo PhoneCulture(string name)
        {
            try
            {
                return CultureInfo.GetCultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                return CultureInfo.InvariantCulture;
            }
        }

        private void Shutdown()
        {
            Ui.Invoke(() =>
            {
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
                MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false);
            });
            Ui.Stop();
        }

        private void WireDevices()
        {
            Permissions.Reset();
            Xamarin.Essentials.PhoneState.Reset();
            var media = (MediaImplementation)CrossMedia.Current;
            media.PicturesFolder = PicturesFolder;
            ((Plugin.DeviceInfo.DeviceInfoImplementation)Plugin.DeviceInfo.CrossDeviceInfo.Current).DataFolder = DataFolder;
            OneSignalSDK.Xamarin.OneSignal.Default.Reset();
            OneSignalSDK.Xamarin.OneSignal.Default.DataFolder = DataFolder;
            OneSignalSDK.Xamarin.OneSignal.Default.Prompt = AskNotifications;
            Permissions.Prompt = p => PermissionAnswer(p.ToString()) ? PluginPermissionStatus.Granted : PluginPermissionStatus.Denied;
            Xamarin.Essentials.PhoneState.CacheDirectory = CacheFolder;
            Xamarin.Essentials.PhoneState.Display = new Xamarin.Essentials.DisplayInfo(ScreenSize.Width * 2.75, ScreenSize.Height * 2.75, 2.75);
            Xamarin.Essentials.PhoneState.Prompt = name => PermissionAnswer(name) ? Xamarin.Essentials.PermissionStatus.Granted : Xamarin.Essentials.PermissionStatus.Denied;
        }

        private static PermissionsImplementation Permissions => (PermissionsImplementation)CrossPermissions.Current;

        /// <summary>The user's answer to a permission prompt (by permission name); grants by default.</summary>
        public Func<string, bool> PermissionAnswer { get; set; } = name => true;

        private bool? notificationsAnswer;

        /// <summary>The user's answer to the notifications prompt.</summary>
        public bool PushAllowed { get; set; } = true;

        /// <summary>Whether the user allowed notifications (false until asked).</summary>
        public bool NotificationsAllowed => notificationsAnswer == true;

        /// <summary>The app icon's badge: pushes shown since the app last cleared it.</summary>
        public int Badge { get; set; }

        /// <summary>The notifications prompt: asked once, then the phone remembers the answer.</summary>
        public bool AskNotifications()
        {
            if (notificationsAnswer == null)
            {
                notificationsAnswer = PushAllowed;
            }
            return notificationsAnswer.Value;
        }

        /// <summary>Permissions the app asked the user for (Plugin.Permissions prompts).</summary>
        public IReadOnlyList<string> PermissionPrompts => Permissions.Prompted.Select(p => p.ToString()).ToList();

        /// <summary>Sets a permission as already granted or denied in the phone's settings (names as Plugin.Permissions' Permission, e.g. Camera, Photos, Location).</summary>
        public void SetPermission(string name, bool granted)
        {
            var status = granted ? PluginPermissionStatus.Granted : PluginPermissionStatus.Denied;
            Permissions.SetStatus(Enum.Parse<PluginPermission>(name, true), status);
        }

        /// <summary>Starts the app as the head does: creates it on the main thread, then Forms' start.</summary>
        public void Start(Func<Application> create)
        {
            Ui.Invoke(() =>
            {
                App = create();
                if (Application.Current != App)
                {
                    Application.Current = App;
                }
                App.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(Application.MainPage))
                    {
                        ClearModals();
                    }
                };
                App.SendStart();
            });
            Settle();
        }

        /// <summary>A new main page replaces the whole window on the phone: the modal pages over the old one go with it.</summary>
        private void ClearModals()
        {
            var field = typeof(NavigationProxy).GetField("_modalStack", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (field?.GetValue(App.NavigationProxy) is Lazy<List<Page>> stack && stack.IsValueCreated)
            {
                stack.Value.Clear();
            }
        }

        public void Sleep()
        {
            Ui.Invoke(() => App.SendSleep());
            Settle();
        }

        public void Resume()
        {
            Ui.Invoke(() => App.SendResume());
            Settle();
        }

        /// <summary>Hands in the next camera or gallery picture; with a scanner on screen, shows it the picture.</summary>
        public void Photo(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("No picture there.", path);
            }
            Settle();
            if (ScannerOnScreen() != null)
            {
                Scan(path);
                return;
            }
            ((MediaImplementation)CrossMedia.Current).HandIn(Path.GetFullPath(path));
        }

        /// <summary>Where the phone is now.</summary>
        public void SetPosition(double latitude, double longitude)
        {
            ((Plugin.Geolocator.GeolocatorImplementation)Plugin.Geolocator.CrossGeolocator.Current).Position = new GeoPosition(latitude, longitude);
        }

        /// <summary>Delivers a push notification ({"title","body","groupKey","additionalData":{...}}); with open it is also tapped.</summary>
        public bool Push(string json, bool open = false)
        {
            var notification = new OneSignalSDK.Xamarin.Core.Notification();
            using (var doc = JsonDocument.Parse(json))
            {
                foreach (var property in doc.RootElement.EnumerateObject())
                {
                    switch (property.Name)
                    {
                        case "title": notification.title = property.Value.GetString(); break;
                        case "body": notification.body = property.Value.GetString(); break;
                        case "groupKey": notification.groupKey = property.Value.GetString(); break;
                        case "notificationId": notification.notificationId = property.Value.GetString(); break;
                        case "open": open = property.Value.GetBoolean(); break;
                        case "additionalData":
                            foreach (var data in property.Value.EnumerateObject())
                            {
                                notification.additionalData[data.Name] = data.Value.ValueKind == JsonValueKind.String ? data.Value.GetString() : data.Value.GetRawText();
                            }
                            break;
                    }
                }
            }
            if (notification.notificationId == null)
            {
                notification.notificationId = Guid.NewGuid().ToString();
            }
            var shownNow = Ui.Invoke(() => OneSignalSDK.Xamarin.OneSignal.Default.Deliver(notification));
            if (shownNow)
            {
                Badge++;
            }
            Settle();
            if (open)
            {
                Ui.Invoke(() => OneSignalSDK.Xamarin.OneSignal.Default.Open(notification));
                Settle();
            }
            return shownNow;
        }

        /// <summary>Timers (Device.StartTimer) due within this bound are waited for once; a longer one keeps what it closes on screen for the user to read.</summary>
        internal static readonly TimeSpan TimerBound = TimeSpan.FromSeconds(1);

        internal int TimersDue;

        /// <summary>Waits until the main thread, the web requests, the queued background work and the timers due soon have been idle for a moment, then brings the shown pages up to date.</summary>
        public void Settle()
        {
            var limit = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            while (limit.Elapsed < SettleTimeout)
            {
                if (Ui.Busy || HttpTracker.InFlight > 0 || Volatile.Read(ref webLoads) > 0 || ThreadPool.PendingWorkItemCount > 0 || Volatile.Read(ref TimersDue) > 0)
                {
                    quiet.Restart();
                }
                else if (quiet.ElapsedMilliseconds >= 200)
                {
                    if (!Ui.Invoke(SyncShownPages))
                    {
                        return;
                    }
                    quiet.Restart();
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>Waits until the screen shows the text (or the timeout passes) and returns the screen.</summary>
        public string WaitFor(string text, TimeSpan? timeout = null)
        {
            var limit = Stopwatch.StartNew();
            var wait = timeout ?? SettleTimeout;
            while (true)
            {
                Settle();
                var screen = Screen();
                if (screen.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 || limit.Elapsed >= wait)
                {
                    return screen;
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>The pages on screen, from the root to the one on top (popups last).</summary>
        internal List<Page> ShownPages()
        {
            var pages = new List<Page>();
            if (App == null)
            {
                return pages;
            }
            var modals = App.NavigationProxy.ModalStack;
            var root = modals.Count > 0 ? modals[modals.Count - 1] : App.MainPage;
            AddChain(root, pages);
            foreach (var popup in Popups())
            {
                AddChain(popup, pages);
            }
            return pages;
        }

        private static readonly System.Reflection.PropertyInfo PlatformEnabled = typeof(VisualElement)
            .GetProperty("IsPlatformEnabled", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);

        private static void AddChain(Page page, List<Page> pages)
        {
            while (page != null)
            {
                pages.Add(page);
                page = Inner(page);
            }
        }

        internal static Page Inner(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation:
                    return navigation.CurrentPage;
                case FlyoutPage flyout:
                    return flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                case TabbedPage tabbed:
                    return tabbed.CurrentPage;
                case CarouselPage carousel:
                    return carousel.CurrentPage;
                default:
                    return null;
            }
        }

        private readonly HashSet<NavigationPage> navigationPages = new HashSet<NavigationPage>();

        /// <summary>Sends Appearing/Disappearing as the platform would, lays out newly shown pages and hooks up web views. Returns whether anything changed.</summary>
        private bool SyncShownPages()
        {
            var now = ShownPages();
            var changed = false;
            for (int i = shownOrder.Count - 1; i >= 0; i--)
            {
                var page = shownOrder[i];
                if (!now.Contains(page))
                {
                    shownOrder.RemoveAt(i);
                    shown.Remove(page);
                    page.SendDisappearing();
                    changed = true;
                }
            }
            foreach (var page in now)
            {
                if (shown.Add(page))
                {
                    shownOrder.Add(page);
                    PlatformEnabled.SetValue(page, true);
                    if (page.Parent == null || page.Parent is Application)
                    {
                        page.Layout(new Rectangle(0, 0, ScreenSize.Width, ScreenSize.Height));
                    }
                    page.SendAppearing();
                    changed = true;
                }
            }
            foreach (var page in now)
            {
                if (HookWebViews(page))
                {
                    changed = true;
                }
            }
            foreach (var nav in now.Select(p => p.Parent).OfType<NavigationPage>().Where(n => navigationPages.Add(n)))
            {
                // As the phone's renderer: a popped page leaves the stack once its animation has
                // run (one main-loop turn), so a second pop asked meanwhile is queued behind it.
                ((INavigationPageController)nav).PopRequested += (o, a) =>
                {
                    var done = new TaskCompletionSource<bool>();
                    Device.BeginInvokeOnMainThread(() => done.SetResult(true));
                    a.Task = done.Task;
                };
            }
            return changed;
        }

        private sealed class PhoneDeviceInfo : Xamarin.Forms.Internals.DeviceInfo
        {
            private readonly Size size;

            public PhoneDeviceInfo(Size size)
            {
                this.size = size;
                CurrentOrientation = DeviceOrientation.Portrait;
            }

            public override Size PixelScreenSize => new Size(size.Width * ScalingFactor, size.Height * ScalingFactor);

            public override Size ScaledScreenSize => size;

            public override double ScalingFactor => 2.75;
        }
    }

    /// <summary>Counts the web requests under way (through HttpClient's diagnostics).</summary>
    internal static class HttpTracker
    {
        private static readonly Dictionary<object, DateTime> running = new Dictionary<object, DateTime>();
        private static IDisposable subscription;

        public static int InFlight
        {
            get
            {
                lock (running)
                {
                    var old = DateTime.UtcNow - TimeSpan.FromSeconds(30);
                    return running.Count(r => r.Value > old);
                }
            }
        }

        public static void Start()
        {
            if (subscription != null)
            {
                return;
            }
            subscription = DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(OnEvent), name => name == "System.Net.Http.Request" || name == "System.Net.Http.Response");
                }
            }));
        }

        private static void OnEvent(KeyValuePair<string, object> e)
        {
            var request = e.Value?.GetType().GetProperty("Request")?.GetValue(e.Value);
            if (request == null)
            {
                var response = e.Value?.GetType().GetProperty("Response")?.GetValue(e.Value) as HttpResponseMessage;
                request = response?.RequestMessage;
            }
            var id = e.Value?.GetType().GetProperty("LoggingRequestId")?.GetValue(e.Value) ?? request;
            if (id == null)
            {
                return;
            }
            lock (running)
            {
                if (e.Key == "System.Net.Http.Request")
                {
                    running[id] = DateTime.UtcNow;
                }
                else
                {
                    running.Remove(id);
                }
            }
        }

        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> next;

            public Observer(Action<T> next)
            {
                this.next = next;
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
            public void OnNext(T value) => next(value);
        }
    }
}
