/*
 * Builds the page and hands its behavior to a view model built from fresh dialog and config
 * services, this page's navigation, and the given accesos.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhotoRegisterPage : ContentPage
    {
        public PhotoRegisterPage(AccesosModel accesos)
        {
            InitializeComponent();

            var dialogService = new Services.DialogService();
            var configService = new Services.ConfigService();
            // Navigation gives the view model this page's navigation stack.
            BindingContext = new PhotoRegisterPageViewModel(Navigation, configService, dialogService, accesos);
        }
    }
}
