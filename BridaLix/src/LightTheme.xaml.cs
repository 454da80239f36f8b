/*
 * Code-behind for a resource dictionary defined in XAML and compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LightTheme : Xamarin.Forms.ResourceDictionary
    {
        public LightTheme()
        {
            // Fills the dictionary with entries from the paired XAML.
            InitializeComponent();
        }
    }
}
