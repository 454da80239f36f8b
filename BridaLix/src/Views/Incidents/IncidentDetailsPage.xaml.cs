/*
 * Builds the incident details page: it loads the compiled XAML layout, then binds a view model
 * built from the page's navigation, new dialog and section services, and the given incident.
 */
using System.Runtime.CompilerServices;
using FFImageLoading.Forms;
using BridaLix.Services;
using BridaLix.ViewModels.Incidents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Incidents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentDetailsPage : ContentPage
    {
        public IncidentDetailsPage(BridaLix.Models.IncidentsModel model)
        {

            InitializeComponent();

            var dlg = new DialogService();
            var sct = new SectionService();

            // Each page instance gets its own new service objects.
            BindingContext = new IncidentDetailsPageViewModel(Navigation, dlg, sct, model);
        }
    }
}
