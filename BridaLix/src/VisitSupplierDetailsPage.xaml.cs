/*
 * Builds the supplier visit details page and binds it to a view model given this page's
 * navigation, a new dialog service, the visit and its new-visit flag.
 */
using Xamarin.Forms;

using BridaLix.Services;
using BridaLix.Models;
using BridaLix.Converters;
using UXDivers.Grial;

using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace BridaLix
{
    public partial class VisitSupplierDetailsPage : ContentPage
    {
        public VisitSupplierDetailsPage(VisitModel model, bool isNew)
        {
            // Loads the XAML-declared elements first, so their bindings attach to the view model
            // assigned below.
            InitializeComponent();

            var dialogService = new DialogService();

            BindingContext = new VisitSupplierDetailsPageViewModel(this.Navigation, dialogService, model, isNew);
        }
    }
}
