// Stand-in for Xamarin.Forms' Android platform services (Device.PlatformServices): runtime "Android", timers and main-thread calls on the phone's main thread.
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    internal sealed class PlatformServices : IPlatformServices
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly Phone phone;

        public PlatformServices(Phone phone)
        {
            this.phone = phone;
        }

        public bool IsInvokeRequired => !phone.Ui.IsCurrent;

        /// <summary>
        /// This stub always reports Light, while Xamarin.Forms on Android reports the device's own
        /// dark or light setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action)
        {
            phone.Ui.BeginInvoke(action);
        }

        public Ticker CreateTicker()
        {
            return new PhoneTicker(phone.Ui);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return GetMD5Hash(input);
        }

        public string GetMD5Hash(string input)
        {
            var bytes = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return Convert.ToHexString(bytes).ToLowerInvariant();
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            if (uri.IsFile)
            {
                return File.OpenRead(uri.LocalPath);
            }
            var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                return null;
            }
            return await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new FolderStorage(Path.Combine(phone.DataFolder, "isolated"));
        }

        public void OpenUriAction(Uri uri)
        {
            // The address is only recorded here, while Xamarin.Forms on Android starts an activity
            // to open it.
            lock (phone.OpenedUris)
            {
                phone.OpenedUris.Add(uri.ToString());
            }
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            // A timer's first tick within the settle bound counts as work still to come.
            var pending = interval <= Phone.TimerBound;
            if (pending)
            {
                Interlocked.Increment(ref phone.TimersDue);
            }
            Timer timer = null;
            timer = new Timer(_ =>
            {
                phone.Ui.BeginInvoke(() =>
                {
                    var again = false;
                    try
                    {
                        again = callback();
                    }
                    finally
                    {
                        if (pending)
                        {
                            pending = false;
                            Interlocked.Decrement(ref phone.TimersDue);
                        }
                    }
                    if (again)
                    {
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    }
                    else
                    {
                        timer.Dispose();
                    }
                });
            }, null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            phone.Quit = true;
        }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = view.GetType().GetProperty("Text")?.GetValue(view) as string ?? "";
            // The size is estimated from the element's Text property, where Xamarin.Forms measures
            // the native view: 8 units a character, at least 40 and at most the width constraint
            // (360 when unbounded), and 20 a line plus 8. For example, ten characters give 80 wide
            // and 1 line, so 80 by 28; an element with no Text gives 40 by 28.
            var width = Math.Min(Math.Max(text.Length * 8.0, 40), double.IsInfinity(widthConstraint) ? 360 : widthConstraint);
            var lines = Math.Max(1, Math.Ceiling(text.Length * 8.0 / Math.Max(width, 1)));
            return new SizeRequest(new Size(width, 20 * lines + 8));
        }

        private sealed class PhoneTicker : Ticker
        {
            private readonly UiThread ui;
            private Timer timer;

            public PhoneTicker(UiThread ui)
            {
                this.ui = ui;
            }

            protected override void EnableTimer()
            {
                // This ticks on a thread-pool timer every 16 ms rather than on Android's frame
                // callbacks, and it stops by itself once the UI thread refuses the call.
                timer ??= new Timer(_ =>
                {
                    if (!ui.BeginInvoke(() => SendSignals()))
                    {
                        timer?.Dispose();
                    }
                }, null, 16, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        private sealed class FolderStorage : IIsolatedStorageFile
        {
            private readonly string root;

            public FolderStorage(string root)
            {
                this.root = root;
                Directory.CreateDirectory(root);
            }

            private string Full(string path) => Path.Combine(root, path.TrimStart('/', '\\'));

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
            }

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }
}
