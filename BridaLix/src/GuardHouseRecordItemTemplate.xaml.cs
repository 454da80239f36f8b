/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuardHouseRecordItemTemplate : ContentView
    {
        public GuardHouseRecordItemTemplate()
        {
            // Builds the controls declared in the XAML markup.
            InitializeComponent();
        }
    }
}
