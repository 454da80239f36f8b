/*
 * Sets up a XAML page whose binding context is an IncidentNewPageViewModel, built with fresh
 * dialog and config services and this page's Navigation; the second constructor also passes an
 * existing incident model.
 */
using BridaLix.Services;
using BridaLix.ViewModels.Incidents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Incidents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentNewPage : ContentPage
    {
        public IncidentNewPage()
        {
            InitializeComponent();
            var _dialogService = new DialogService();
            var _configService = new ConfigService();
            BindingContext = new IncidentNewPageViewModel(Navigation, _dialogService, _configService);
        }
        public IncidentNewPage(Models.IncidentsModel model, INavigation navegacionAnterior)
        {
            InitializeComponent();
            var _dialogService = new DialogService();
            var _configService = new ConfigService();
            // Same wiring as the first constructor, plus the supplied model.
            BindingContext = new IncidentNewPageViewModel(Navigation, _dialogService, _configService, model);
            // The pop is not awaited, so it is still running when the constructor returns.
            navegacionAnterior.PopAsync();
        }
    }
}
