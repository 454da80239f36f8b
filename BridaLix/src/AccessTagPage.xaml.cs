/*
 * Builds the XAML-compiled page and binds it to a fresh view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessTagPage : ContentPage {
        public AccessTagPage() {
            InitializeComponent();
            // Each page instance gets its own new view model.
            BindingContext = new AccessTagPageViewModel();
        }
    }
}
