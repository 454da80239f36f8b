/*
 * Sets up the registration data page: binds a view model that gets this page's Navigation and a
 * new DialogService, then records RegisterData as App's current page.
 */
using BridaLix.Helpers;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class UserRegisterDataPage : ContentPage
    {
        public UserRegisterDataPage()
        {
            InitializeComponent();

            var dialogService = new DialogService();
            BindingContext = new UserRegisterDataPageViewModel(Navigation, dialogService);
            App.CurrentStringPage = AppPages.RegisterData;
        }
    }
}
