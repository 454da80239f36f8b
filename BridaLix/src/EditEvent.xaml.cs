/*
 * Shows a page for editing one event, binding its controls to a view model built from the page's
 * navigation, a new dialog service and that event.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditEvent : ContentPage
    {
        public EditEvent(EventModel @event)
        {
            InitializeComponent();
            var dialogService = new DialogService();
            this.BindingContext = new EditEventViewModel(Navigation, dialogService, @event);
        }
    }
}
