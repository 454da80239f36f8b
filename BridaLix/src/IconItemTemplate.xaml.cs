/*
 * Xamarin.Forms ContentView code-behind that only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconItemTemplate : ContentView
    {
        public IconItemTemplate()
        {
            InitializeComponent();
        }
    }
}
