/*
 * Xamarin.Forms view that gets its view model only when OnAppearingView is called, not at
 * construction.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RondaListPage : ContentView
    {
        public RondaListPage()
        {
            InitializeComponent();
        }

        public void OnAppearingView() {
            ConfigService configService = new ConfigService();
            // Each call builds a new view model with a new config service, replacing any earlier
            // binding context.
            BindingContext = new RondaListPageViewModel(Navigation, configService);
        }
    }
}
