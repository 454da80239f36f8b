/*
 * Code-behind of an item template view; its constructor only loads the compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegulationItemTemplate : ContentView
    {
        public RegulationItemTemplate()
        {
            InitializeComponent();
        }
    }
}
