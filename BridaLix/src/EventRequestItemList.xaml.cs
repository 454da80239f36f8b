/*
 * Content view with no logic beyond loading its layout from XAML markup.
 */
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using UXDivers.Grial;
using BridaLix;

namespace BridaLix
{
    public partial class EventRequestItemList : ContentView
    {
        public EventRequestItemList ()
        {
            // Creates the child elements declared in the markup.
            InitializeComponent ();

        }

    }
}
