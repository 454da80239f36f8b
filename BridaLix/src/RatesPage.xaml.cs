/*
 * Loads the page's compiled XAML, then binds it to a view model holding its navigation and config.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RatesPage : ContentPage
    {
        public RatesPage()
        {
            InitializeComponent();
            ConfigService ad = new ConfigService();
            // Set after InitializeComponent, once the XAML's bindings exist.
            this.BindingContext = new RatesPageViewModel(Navigation, ad);
        }
    }
}
