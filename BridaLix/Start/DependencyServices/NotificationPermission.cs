using System;
using BridaLix.DependencyServices;
using PhoneHost;

namespace BridaLix.Start
{
    /// <summary>The phone's notification permission: asks the user once through the phone stand-in and reports the choice.</summary>
    public class NotificationPermission : INotificationPermission
    {
        public event EventHandler<bool> PermissionDialogDone;

        public bool RegisteredForNotifications()
        {
            var allowed = Phone.Current.AskNotifications();
            PermissionDialogDone?.Invoke(this, allowed);
            return allowed;
        }

        public bool CheckNotificationPermission()
        {
            return Phone.Current.NotificationsAllowed;
        }

        public void ClearBadgeCount()
        {
            Phone.Current.Badge = 0;
        }
    }
}
