/*
 * Code-behind for a content view whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Home.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessOptionsTemplate : ContentView
    {
        public AccessOptionsTemplate()
        {
            // Builds the elements declared in the paired XAML.
            InitializeComponent();
        }
    }
}
