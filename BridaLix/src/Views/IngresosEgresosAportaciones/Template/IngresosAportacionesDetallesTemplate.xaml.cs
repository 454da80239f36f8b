/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.IngresosEgresosAportaciones.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IngresosAportacionesDetallesTemplate : ContentView
    {
        public IngresosAportacionesDetallesTemplate()
        {
            // Builds the XAML-declared content; without this call the view renders empty.
            InitializeComponent();
        }
    }
}
