/*
 * Builds the contributions page from compiled XAML and binds it to a new view model that receives
 * this page's navigation object.
 */
using BridaLix.ViewModels.Contributions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Contributions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContributionsPage : ContentPage
    {
        public ContributionsPage()
        {
            InitializeComponent();
            var viewModel = new ContributionsViewModel(Navigation);
            BindingContext = viewModel;
        }
    }
}
