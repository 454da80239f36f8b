/*
 * Code-behind for a Xamarin.Forms page that hands its view model the page's navigation plus
 * freshly created config and dialog services, and clears the balance list's selection whenever the
 * page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IngresosyEgresosPage : ContentPage
    {
        public IngresosyEgresosPage()
        {

            InitializeComponent();

            var cnfgService = new BridaLix.Services.ConfigService();

            var dialogService = new BridaLix.Services.DialogService();

            BindingContext = new BridaLix.ViewModels.IngresosyEgresos.IngresosyEgresosPageViewModel(Navigation, cnfgService, dialogService);
        }

        async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Clearing the selection keeps a row chosen earlier from staying highlighted after
            // returning to this page.
            if (lstBalance != null)
                lstBalance.SelectedItem = null;
        }
    }
}
