/*
 * Page that loads its compiled XAML, then binds to a fresh GrialIconsFontListViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GrialIconFontList : ContentPage
    {
        public GrialIconFontList()
        {
            this.InitializeComponent();

            // Set after loading, so it overrides any context the markup set.
            this.BindingContext = new GrialIconsFontListViewModel();
        }
    }
}
