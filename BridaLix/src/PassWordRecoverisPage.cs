/*
 * Loads the page's generated layout, then binds it to an UnlinkDeviceVideModel given this page's
 * Navigation and a new DialogService.
 */
using BridaLix.Resx;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public partial class PassWordRecoverisPage : ContentPage
    {
        public PassWordRecoverisPage()
        {
            InitializeComponent();
            DialogService dialogService = new DialogService();
            BindingContext = new UnlinkDeviceVideModel(Navigation, dialogService);
        }
    }
}
