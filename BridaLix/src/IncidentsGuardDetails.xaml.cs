/*
 * Page that shows one guard incident's details, handing display and actions to a view model built
 * from the given id.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentsGuardDetails : ContentPage
    {
        public IncidentsGuardDetails(long id)
        {
            InitializeComponent();
            var dialog = new DialogService();
            // The view model gets this page's navigation and its own dialog service, so it can
            // open pages and show messages itself.
            BindingContext = new IncidentsGuardDetailsViewModel(Navigation, dialog, id);
        }
    }
}
