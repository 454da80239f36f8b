/*
 * Builds the XAML-defined page, then binds it to a NewEventPageViewModel that gets this page's
 * navigation and a new DialogService.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewEventPage : ContentPage
    {
        public NewEventPage()
        {
            InitializeComponent();
            // Each page instance creates its own DialogService, passed to the view model with the
            // page's navigation.
            var dialogService = new DialogService();
            BindingContext = new NewEventPageViewModel(Navigation, dialogService);
        }
    }
}
