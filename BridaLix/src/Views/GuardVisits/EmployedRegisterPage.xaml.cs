/*
 * Sets up the employee registration page by giving its view model the page's navigation, new
 * dialog and config services, and the visit and access records.
 */
using Xamarin.Forms;
using BridaLix.Services;
using BridaLix.ViewModels.GuardVisits;

namespace BridaLix.Views.GuardVisits {
    public partial class EmployedRegisterPage : ContentPage {
        public EmployedRegisterPage(Models.VisitModel visit, AccesosModel acceso) {
            InitializeComponent();
            var dialogService = new DialogService();
            var configService = new ConfigService();
            // The view model is assigned after InitializeComponent, once the XAML elements it
            // binds to already exist.
            BindingContext = new EmployedRegisterPageViewModel(Navigation, dialogService, configService, visit, acceso);
        }
    }
}
