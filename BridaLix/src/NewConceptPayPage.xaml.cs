/*
 * Builds a page whose binding context is a view model, given this page's navigation, a dialog
 * service created for each page instance, and the caller's rates list.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewConceptPayPage : ContentPage
    {
        public NewConceptPayPage(System.Collections.Generic.List<RatesModel> rates)
        {
            InitializeComponent();
            var dialog_service = new DialogService();
            BindingContext = new NewConceptPayPageViewModel(Navigation, dialog_service, rates);
        }
    }
}
