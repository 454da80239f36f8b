/*
 * Code-behind for a reusable content view whose XAML is compiled at build time.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatesItemLIstTemplate : ContentView
    {
        public RatesItemLIstTemplate()
        {
            // Builds the XAML-defined layout for this view.
            InitializeComponent();
        }
    }
}
