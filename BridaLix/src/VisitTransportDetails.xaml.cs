/*
 * Xamarin.Forms page for a visit's transport details; the constructor loads the XAML layout, then
 * binds it to a view model built from the page's navigation, a dialog service and the visit.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitTransportDetails : ContentPage
    {
        public VisitTransportDetails(VisitModel model)
        {
            InitializeComponent();
            var dialogService = new DialogService();
            // Each page instance creates its own dialog service and view model.
            BindingContext = new VisitTransportDetailsViewModel(Navigation, dialogService, model);
        }
    }
}
