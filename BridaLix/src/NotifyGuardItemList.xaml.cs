/*
 * Code-behind for a content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotifyGuardItemList : ContentView
    {
        public NotifyGuardItemList()
        {
            // Builds the XAML-declared child views; they don't exist before this runs.
            InitializeComponent();
        }
    }
}
