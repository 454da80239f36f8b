/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes from XAML compiled at build
 * time.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitItemTemplate : ContentView
    {
        public VisitItemTemplate()
        {
            // Builds the XAML-defined children, so they exist only after this call.
            InitializeComponent();
        }
    }
}
