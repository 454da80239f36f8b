/*
 * Reusable Xamarin.Forms content view whose layout comes from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.ComprobantesAportaciones.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ComprobantesAportacionesTemplate : ContentView
    {

        public ComprobantesAportacionesTemplate()
        {
            // Builds the XAML-defined children; without it the view renders empty.
            InitializeComponent();
        }
    }

}
