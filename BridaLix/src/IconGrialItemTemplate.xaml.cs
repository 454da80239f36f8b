/*
 * View with no logic of its own; construction just loads its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconGrialItemTemplate : ContentView
    {
        public IconGrialItemTemplate()
        {
            this.InitializeComponent();
        }
    }
}
