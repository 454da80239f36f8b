using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Models;
using BridaLix.ViewModels.Camaras;

namespace BridaLix.Views.Camaras
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetallesCamaraPage : ContentPage
    {
        public DetallesCamaraPage(long id)
        {
            InitializeComponent();
            BindingContext = new DetallesCamaraPageViewModel(id);
        }

        /// <summary>
        /// Detiene la recarga de las camaras mientras la pagina no esta visible
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ((DetallesCamaraPageViewModel)BindingContext).timer.Stop();
        }

        /// <summary>
        /// Reanuda la recarga al volver a la pagina
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((DetallesCamaraPageViewModel)BindingContext).timer.Start();
        }

        private void ItemTapped_Zoom(object sender, ItemTappedEventArgs e)
        {
            // Items come from the bound Camaras list, so each tap is cast to CamarasModel.
            var camara = (CamarasModel)e.Item;
            // Only the snapshot path reaches the full-screen view.
            Navigation.PushModalAsync(new PreviewPage(camara.RutaFoto));

        }
    }
}
