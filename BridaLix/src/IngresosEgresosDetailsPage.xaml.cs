/*
 * Shows income and expense details for one period in two tabs and opens a detail page for
 * whichever list item is tapped. The two-argument constructor picks the starting tab and gives the
 * view model this page's navigation and the period.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Models;
using BridaLix.ViewModels.IngresosyEgresos;

using BridaLix.Resx;
using BridaLix.Views.IngresosyEgresos;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IngresosEgresosDetailsPage : ContentPage
    {

        public IngresosEgresosDetailsPage()
        {
            InitializeComponent();
        }        

        public IngresosEgresosDetailsPage(string tipo, int periodo)
        {
            InitializeComponent();

            // Any tipo other than the localized AppResources.Income text, null included, opens the
            // second tab.
            if (tipo == AppResources.Income)
            {
                TabIngresosEgresos.SelectedIndex = 0;
            }
            else
            {
                TabIngresosEgresos.SelectedIndex = 1;
            }

            BindingContext = new IngresosEgresosDetailsPageViewModel(Navigation, periodo);
        }

        void ListView_Egreso_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            
            // If the tapped item is not an IngresoEgresoDetallesModel, the cast throws and the
            // catch drops it, so no page opens.
            try
            {
                var detalles = (IngresoEgresoDetallesModel)e.Item;

                Navigation.PushAsync(new BridaLix.Views.IngresosyEgresos.EgresoDetailsPage(detalles));
            }
            catch
            {

            }
        }

        void ListView_Ingreso_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Here a failing cast is not caught.
            var detalles = (IngresoEgresoDetallesModel)e.Item;
            Navigation.PushAsync(new BridaLix.Views.IngresosyEgresos.IngresoDetailsPage(detalles));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears both lists so no row stays highlighted after returning from a detail page.
            lstEgresos.SelectedItem = null;
            lstIngresos.SelectedItem = null;
        }
    }
}
