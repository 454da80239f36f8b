/*
 * Sets up the QR visit registration page by giving its view model new config and dialog services,
 * the page's navigation and the supplied access data.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrRegisterVisit : ContentPage
    {
        public QrRegisterVisit(AccesosModel accesos)
        {
            InitializeComponent();
            ConfigService configService = new ConfigService();
            DialogService dialogService = new DialogService();
            // Bindings declared in the page's XAML resolve against this view model once it is set
            // as the binding context.
            BindingContext = new QrRegisterVisitViewModel(Navigation, configService, dialogService, accesos);
        }
    }
}
