/*
 * Sets up a Xamarin.Forms page: its constructor loads the compiled XAML, then binds a
 * CuentaPagoPageViewModel built from the page's Navigation and new config and dialog services.
 */
using BridaLix.Services;
using BridaLix.ViewModels;
using BridaLix.ViewModels.Pagos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BridaLix
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CuentasPago : ContentPage
	{
        public CuentasPago ()
		{
			// Runs before BindingContext is set, so the elements built from XAML already exist and
			// inherit the view model.
			InitializeComponent ();

            // Each page instance creates its own new service objects.
            ConfigService configService = new ConfigService();
            DialogService dialogService = new DialogService();

            BindingContext = new CuentaPagoPageViewModel(Navigation, dialogService, configService);
		}
	}
}
