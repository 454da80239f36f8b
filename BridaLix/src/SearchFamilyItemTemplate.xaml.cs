/*
 * Reusable Xamarin.Forms content view; its constructor builds the layout from the paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class SearchFamilyItemTemplate : ContentView
    {
        public SearchFamilyItemTemplate ()
        {
            InitializeComponent ();
        }
    }
}
