/*
 * Backs a XAML resource dictionary, compiled at build time, that loads its resources when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlackboardTheme : ResourceDictionary
    {
        public BlackboardTheme()
        {
            // Without this call the dictionary has none of its XAML-defined resources.
            InitializeComponent();
        }
    }
}
