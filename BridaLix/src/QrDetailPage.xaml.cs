/*
 * Builds a detail page for one visit and access record: after loading its XAML, it creates new
 * dialog and config services and passes them, with this page's Navigation, to a view model used as
 * its binding context.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QrDetailPage : ContentPage
    {
        public QrDetailPage(VisitModel visit, AccesosModel acceso)
        {

            InitializeComponent();

            var dialogService = new DialogService();
            var configService = new ConfigService();
            var vm = new QrDetailsPageViewModel(Navigation, dialogService, configService, visit, acceso);
            BindingContext = vm;
        }
    }
}
