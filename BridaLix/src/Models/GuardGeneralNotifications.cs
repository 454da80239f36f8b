/*
 * Bundles an observable list of general notifications with the device state flag.
 */
using System.Collections.ObjectModel;

namespace BridaLix.Models
{
    public class GuardGeneralNotifications
    {
        public ObservableCollection<GeneralNotificationModel> GeneralNotifications { get; set; }
        public DeviceStateModel DeviceState { get; set; }
    }
}
