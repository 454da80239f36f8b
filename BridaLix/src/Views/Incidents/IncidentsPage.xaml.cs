/*
 * Wires a Xamarin.Forms page to a view model that it builds itself, then marks the page as current
 * and reloads the view model's data each time the page appears.
 */
using BridaLix.Services;
using BridaLix.ViewModels.Incidents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BridaLix.Views.Incidents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentsPage : ContentPage
    {
        private IncidentsPageViewModel viewModel;
        private SectionService sectionService;

        public IncidentsPage()
        {
            InitializeComponent();

            var configService = new ConfigService();
            sectionService = new SectionService();

            // The view model receives this page's Navigation so it can push and pop pages itself.
            viewModel = new IncidentsPageViewModel(this.Navigation, configService);
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (viewModel != null)
            {
                sectionService.SetCurrentPage(Helpers.AppPages.IncidentsPage);
                // This runs on every appearance, including when returning from a pushed page, so
                // the data is refreshed each time.
                viewModel.LoadData();
            }
        }
    }
}
