/*
 * Creates a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessItem3Template : ContentView
    {
        public AccessItem3Template()
        {
            // Builds the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
