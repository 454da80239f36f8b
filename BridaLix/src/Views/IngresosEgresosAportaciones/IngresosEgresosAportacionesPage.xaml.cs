/*
 * Builds a Xamarin.Forms page from compiled XAML and binds it to a view model that gets the page's
 * navigation.
 */
using BridaLix.ViewModels.IngresosEgresosAportaciones;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.IngresosEgresosAportaciones
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IngresosEgresosAportacionesPage : ContentPage
    {
        public IngresosEgresosAportacionesPage()
        {
            InitializeComponent();
            IngresosEgresosAportacionesViewModel ingresosEgresosAportacionesViewModel = new IngresosEgresosAportacionesViewModel(Navigation);
            // Set after InitializeComponent so the XAML bindings resolve against this view model.
            BindingContext = ingresosEgresosAportacionesViewModel;
        }
    }
}
