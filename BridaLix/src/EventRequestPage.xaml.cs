/*
 * Builds the event request screen by loading its layout, then binding it to a view model that gets
 * this page's navigation, a new dialog service and the event.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using BridaLix.Resx;
using System.Diagnostics.CodeAnalysis;
using BridaLix.Services;

namespace BridaLix
{
    public partial class EventRequestPage : ContentPage
    {
        public EventRequestPage (EventModel @event)
        {
            // Runs before the binding context is set, so the XAML controls exist when their
            // bindings resolve.
            InitializeComponent ();

            DialogService dialogService = new DialogService();
            BindingContext = new EventRequestPageViewModel(Navigation, dialogService, @event);
        }
    }
}
