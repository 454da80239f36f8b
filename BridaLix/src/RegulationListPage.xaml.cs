/*
 * Page that builds its view model from its own navigation object and clears the list's selection
 * whenever it appears.
 */
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegulationListPage : ContentPage
    {
        public RegulationListPage()
        {
            InitializeComponent();
            BindingContext = new RegulationListPageViewModel(this.Navigation);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Without this, a row chosen earlier stays selected, and choosing it again raises no
            // selection change.
            lstRegulation.SelectedItem = null;
        }
    }
}
