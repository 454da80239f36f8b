/*
 * Shows a Xamarin.Forms page whose bindings come from a view model built with this page's
 * navigation, new config and dialog services, the section number and the user string, while back
 * presses are swallowed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Services;

namespace BridaLix
{
    public partial class PermissionsPage : ContentPage
    {
        public PermissionsPage(int fromSection, string usuario)
        {
            InitializeComponent();
            var configService = new ConfigService();
            var dialogService = new DialogService();
            // Set after InitializeComponent, so the XAML-declared bindings resolve against this
            // view model.
            BindingContext = new PermissionsPageViewModel(Navigation, configService, dialogService, fromSection, usuario);
        }

        /// <summary>
        ///   Disable OnBackButtonPressed
        /// </summary>
        /// <returns>true to prevent back navigation</returns>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
