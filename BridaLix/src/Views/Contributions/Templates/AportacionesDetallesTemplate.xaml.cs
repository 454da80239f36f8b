/*
 * Backs a reusable XAML content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Contributions.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AportacionesDetallesTemplate : ContentView
    {
        public AportacionesDetallesTemplate()
        {
            // Builds the view tree from the XAML; named elements are null before this runs.
            InitializeComponent();
        }
    }
}
