/*
 * Notification styles valued 0 to 4, so Confirmation is the default value.
 */
namespace BridaLix
{
    public enum NotificationType
    {
        Confirmation = 0,
        Notification = 1,
        Success = 2,
        Error = 3,
        Warning = 4
    }
}
