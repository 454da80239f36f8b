/*
 * Binds the page to a view model built with new config and dialog services and this page's
 * navigation. Tapping a row in either list opens a modal preview of that receipt's image.
 */
using BridaLix.Resx;
using BridaLix.Services;
using BridaLix.ViewModels.ComprobantesAportaciones;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.ComprobantesAportaciones
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComprobantesAportacionesPage : ContentPage
    {
        public ComprobantesAportacionesPage()
        {
            // Creates the XAML-defined controls before the view model is bound to them.
            InitializeComponent();
            ConfigService config = new ConfigService();
            DialogService dialog = new DialogService();
            // Passing this page's Navigation lets the view model push pages onto the same stack.
            ComprobantesAportacionesViewModel mv = new ComprobantesAportacionesViewModel(this.Navigation, config, dialog);
            BindingContext = mv;
        }

        void PorRevisar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tapped item of another type throws on this cast; the empty catch ignores the
                // tap.
                var v = (Models.ComprobanteAportacionModel)e.Item;
                // A null or empty Imagen opens nothing.
                if (!string.IsNullOrEmpty(v.Imagen))
                {
                    Navigation.PushModalAsync(new PreviewPage(v.Imagen));
                }
            }
            catch
            {

            }
            
        }

        void Revisados_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Same handling as the pending list's tap.
                var v = (Models.ComprobanteAportacionModel)e.Item;
                if (!string.IsNullOrEmpty(v.Imagen))
                {
                    Navigation.PushModalAsync(new PreviewPage(v.Imagen));
                }
            }
            catch
            {

            }
        }
    }
}
