/*
 * Loads the page's markup, then binds it to an UnlinkDeviceViewModel built with this page's
 * Navigation and a new DialogService.
 */
using BridaLix.Services;
using UXDivers.Grial;
using Xamarin.Forms;

namespace BridaLix
{
    public partial class UnlinkDevicesPage : ContentPage
    {
        public UnlinkDevicesPage()
        {
            InitializeComponent();

            DialogService dialogService = new DialogService();

            // Passing this page's Navigation lets the view model push or pop pages on this page's
            // own stack.
            BindingContext = new UnlinkDeviceViewModel(
                                   this.Navigation,
                                   dialogService
                               );
        }
    }
}
