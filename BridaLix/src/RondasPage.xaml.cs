/*
 * Builds the page for one ronda: it wraps the page's map in a map service, then passes it, new
 * dialog and config services and the page's Navigation to a view model used as the binding
 * context.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Models;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RondasPage : ContentPage
    {
        DialogService dialogService;
        RondaPageViewModel viewModel;

        public RondasPage(RondaModel ronda)
        {
            // Must run first, because it creates the XAML-declared map control that MapService
            // receives next.
            InitializeComponent();

            var mapService = new MapService(map);
            dialogService = new DialogService();
            var config = new ConfigService();

            viewModel = new RondaPageViewModel(ronda, Navigation, mapService, dialogService, config);
            BindingContext = viewModel;
        }

    }
}
