/*
 * Builds a compiled XAML page and binds it to a new view model, which receives the page's
 * navigation.
 */
using BridaLix.Resx;
using BridaLix.ViewModels.Contributions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Contributions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContributionsDetailsPage : ContentPage
    {
        public ContributionsDetailsPage()
        {

            InitializeComponent();

            var vm = new ContributionsDetailsViewModel(Navigation);
            // Set after InitializeComponent, so the XAML bindings resolve against this view model.
            BindingContext = vm;
        }
    }
}
