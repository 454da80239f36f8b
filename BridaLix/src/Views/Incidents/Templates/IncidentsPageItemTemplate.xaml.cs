/*
 * Code-behind for a XAML-defined ContentView, with its XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Incidents.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncidentsPageItemTemplate : ContentView
    {
        public IncidentsPageItemTemplate()
        {
            // Builds the views declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
