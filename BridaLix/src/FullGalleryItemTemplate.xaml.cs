/*
 * Code-behind of a XAML view; the constructor only loads the markup's content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullGalleryItemTemplate : ContentView
    {
        public FullGalleryItemTemplate()
        {
            InitializeComponent();
        }
    }
}
