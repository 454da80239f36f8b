/*
 * Code-behind for a Xamarin.Forms ContentView whose layout is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class Access2ItemTemplate : ContentView
    {
        public Access2ItemTemplate()
        {
            // Loads the XAML-declared child views; they are null before this runs.
            InitializeComponent();
        }
    }
}
