/*
 * Code-behind for a XAML-compiled Xamarin.Forms view with no logic of its own.
 */
using BridaLix.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.IngresosEgresosAportaciones.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EgresosAportacionesDetallesTemplate : ContentView
    {
        public EgresosAportacionesDetallesTemplate()
        {
            // Builds the controls declared in the view's XAML markup.
            InitializeComponent();
        }
    }
}
