/*
 * Page that loads its XAML layout and binds it to a view model built from the given access
 * parameters, a new dialog service and this page's navigation.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitGatesPage : ContentPage {
        public VisitGatesPage(AccessParameters accessParameters) {
            InitializeComponent();
            var dialog = new DialogService();
            // Set after InitializeComponent, so the bindings declared in the XAML resolve against
            // this view model.
            BindingContext = new VisitGatePageViewModel(accessParameters,dialog,this.Navigation);
        }
    }
}
