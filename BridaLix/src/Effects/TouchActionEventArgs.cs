/*
 * Defines six touch phases and a handler delegate that receives a sender and TouchActionEventArgs.
 */
using Xamarin.Forms;

namespace BridaLix.Effects
{
    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Cancelled
    }

    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);
}
