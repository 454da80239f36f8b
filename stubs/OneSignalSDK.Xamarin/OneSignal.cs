// Stand-in for OneSignalSDK.Xamarin (OneSignal.Default and its Core types): push notifications delivered by the phone stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using OneSignalSDK.Xamarin.Core;
using OneSignalSDK.Xamarin.Core.OneSignalSDKInternal;

namespace OneSignalSDK.Xamarin
{
    public static class OneSignal
    {
        public static OneSignalImplementation Default { get; } = new OneSignalImplementation();
    }
}

namespace OneSignalSDK.Xamarin.Core
{
    public delegate void NotificationOpenedDelegate(NotificationOpenedResult result);

    public delegate Notification NotificationWillShowDelegate(Notification notification);

    public class Notification
    {
        public string notificationId { get; set; }
        public string title { get; set; }
        public string body { get; set; }
        public string groupKey { get; set; }
        public Dictionary<string, object> additionalData { get; set; } = new Dictionary<string, object>();
    }

    public class NotificationOpenedResult
    {
        public Notification notification { get; set; }
    }

    public class DeviceState
    {
        public string userId { get; set; }
    }
}

namespace OneSignalSDK.Xamarin.Core.OneSignalSDKInternal
{
    public class OneSignalImplementation
    {
        private readonly object gate = new object();
        private readonly List<Notification> tray = new List<Notification>();
        private string userId;

        /// <summary>The phone's data folder, where the device's player id is kept.</summary>
        public string DataFolder { get; set; } = Path.Combine(Path.GetTempPath(), "phone", "data");

        /// <summary>The user's answer to the push permission prompt.</summary>
        public Func<bool> Prompt { get; set; } = () => true;

        public string AppId { get; private set; }

        public event NotificationOpenedDelegate NotificationOpened;

        public event NotificationWillShowDelegate NotificationWillShow;

        public DeviceState DeviceState
        {
            get
            {
                lock (gate)
                {
                    return new DeviceState { userId = userId ?? "" };
                }
            }
        }

        /// <summary>Notifications shown in the phone's tray.</summary>
        public IReadOnlyList<Notification> Tray
        {
            get { lock (gate) { return tray.ToArray(); } }
        }

        public void Initialize(string appId)
        {
            lock (gate)
            {
                AppId = appId;
                if (userId == null)
                {
                    // The player id is a random GUID written to a file under DataFolder and reused
                    // on later starts, whereas the real SDK gets the id by registering the device
                    // with the OneSignal service.
                    var file = Path.Combine(DataFolder, "push-player-id");
                    if (File.Exists(file))
                    {
                        userId = File.ReadAllText(file).Trim();
                    }
                    else
                    {
                        Directory.CreateDirectory(DataFolder);
                        userId = Guid.NewGuid().ToString();
                        File.WriteAllText(file, userId);
                    }
                }
            }
        }

        public Task<bool> PromptForPushNotificationsWithUserResponse()
        {
            // Answers from the settable Prompt function at once, where the real SDK shows the
            // system's notification permission dialog to the user.
            return Task.FromResult(Prompt());
        }

        public void ClearOneSignalNotifications()
        {
            lock (gate)
            {
                tray.Clear();
            }
        }

        /// <summary>A freshly started phone: no handlers, no tray, no player id or app id yet.</summary>
        public void Reset()
        {
            lock (gate)
            {
                NotificationOpened = null;
                NotificationWillShow = null;
                tray.Clear();
                userId = null;
                AppId = null;
            }
        }

        /// <summary>A push arrives while the app runs: will-show handlers decide whether it is shown. Returns whether it was shown.</summary>
        public bool Deliver(Notification notification)
        {
            if (AppId == null)
            {
                return false;
            }
            var shown = notification;
            var handlers = NotificationWillShow;
            if (handlers != null)
            {
                foreach (NotificationWillShowDelegate handler in handlers.GetInvocationList())
                {
                    shown = handler(shown);
                    if (shown == null)
                    {
                        break;
                    }
                }
            }
            if (shown != null)
            {
                lock (gate)
                {
                    tray.Add(shown);
                }
            }
            return shown != null;
        }

        /// <summary>The user taps a notification: it leaves the tray and the opened handlers run.</summary>
        public void Open(Notification notification)
        {
            lock (gate)
            {
                tray.Remove(notification);
            }
            NotificationOpened?.Invoke(new NotificationOpenedResult { notification = notification });
        }
    }
}
