/*
 * Shows the details of one IngresosEgresosAportacionesModel through a view model bound as the
 * page's BindingContext, and opens a modal image preview when a tapped expense item has an image.
 */
using BridaLix.Models;
using BridaLix.ViewModels.IngresosEgresosAportaciones;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.IngresosEgresosAportaciones
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IngresosEgresosAportacionesDetallesPage : ContentPage
    {
        public IngresosEgresosAportacionesDetallesPage(IngresosEgresosAportacionesModel ingresosEgresosAportaciones)
        {
            InitializeComponent();
            // The view model receives this page's Navigation so it can push pages itself.
            IngresosEgresosAportacionesDetallesViewModel viewModel =new IngresosEgresosAportacionesDetallesViewModel(Navigation, ingresosEgresosAportaciones);
            BindingContext = viewModel;
        }

        private void egresos_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Any exception here, including a failed cast of the tapped item, is swallowed by
                // the empty catch.
                var source = (EgresoAportacionModel)e.Item;
                // Items whose Imagen is null or empty open nothing.
                if (!string.IsNullOrEmpty(source.Imagen))
                {
                    Navigation.PushModalAsync(new PreviewPage(source.Imagen));
                }
            }
            catch {}
        }
    }
}
