/*
 * Binds the page to a new CamarasViewModel and, when a list row is tapped, pushes a
 * DetallesCamaraPage built from that row's BanderaId.
 */
using BridaLix.ViewModels.Camaras;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Camaras
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Camaras : ContentPage
	{
        public Camaras()
        {
            InitializeComponent();
            BindingContext = new CamarasViewModel();
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Every tapped item must be a Models.CamarasModel, or this cast throws.
            var itemSource = (Models.CamarasModel)e.Item;
            Navigation.PushAsync(new DetallesCamaraPage(itemSource.BanderaId));
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears the row highlight left from the last tap, for example after returning from
            // the details page.
            lstCamaras.SelectedItem = null;
        }
    }
}
