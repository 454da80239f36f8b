/*
 * Code-behind for a compiled XAML ContentView; the constructor only builds the view from its
 * markup through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.IngresosyEgresos.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IngresosEgresosDetailsPageTemplate : ContentView
    {
        public IngresosEgresosDetailsPageTemplate()
        {
            InitializeComponent();
        }
    }
}
