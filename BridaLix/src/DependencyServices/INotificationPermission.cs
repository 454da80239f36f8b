/*
 * Declares permission queries, a badge reset, and an event carrying a permission dialog's boolean
 * result.
 */
using System;

namespace BridaLix.DependencyServices
{
    public interface INotificationPermission
    {
        event EventHandler<bool> PermissionDialogDone;
        bool RegisteredForNotifications();
        bool CheckNotificationPermission();
        void ClearBadgeCount();   
    }
}
