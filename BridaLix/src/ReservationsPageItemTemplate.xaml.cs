/*
 * A Xamarin.Forms view whose layout is loaded from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationsPageItemTemplate : ContentView
    {
        public ReservationsPageItemTemplate()
        {
            // Builds the elements declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
