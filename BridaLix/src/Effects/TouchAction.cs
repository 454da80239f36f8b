/*
 * Declares a routing effect that platform code resolves by the name "BridalixApp.TouchEffect",
 * plus the event data it carries. Platform handlers call OnTouchAction to pass each touch to
 * subscribers of TouchAction.
 */
using System;
using Xamarin.Forms;

namespace BridaLix.Effects
{
    public class TouchEffect : RoutingEffect
    {
        public TouchEffect() : base("BridalixApp.TouchEffect")
        {
        }

        public event TouchActionEventHandler TouchAction;

        public bool Capture { get; set; }

        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            // The null-conditional call does nothing when no handler is attached.
            TouchAction?.Invoke(element, args);
        }
    }

    public class TouchActionEventArgs : EventArgs
    {
        /// <summary>
        /// Properties are set only here, so an args object cannot change once built.
        /// </summary>
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
        {
            Id = id;
            Type = type;
            Location = location;
            IsInContact = isInContact;
        }

        public long Id { private set; get; }

        public TouchActionType Type { private set; get; }

        public Point Location { private set; get; }

        public bool IsInContact { private set; get; }
    }
}
