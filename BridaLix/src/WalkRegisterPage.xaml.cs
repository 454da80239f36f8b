/*
 * Builds the walk registration page from compiled XAML and binds it to a view model that gets this
 * page's navigation, both services and the given accesos.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BridaLix.Services;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WalkRegisterPage : ContentPage
    {
        public WalkRegisterPage(AccesosModel accesos)
        {
            InitializeComponent();
            // Each page instance creates its own service objects here rather than receiving shared
            // ones.
            ConfigService configService = new ConfigService();
            DialogService dialogService = new DialogService();
            BindingContext = new WalkRegisterPageViewModel(Navigation, configService, dialogService, accesos);
        }
    }
}
