/*
 * Builds a Xamarin.Forms page whose view model gets the page's Navigation, new dialog and config
 * services, and the passed accesos.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GuardVisitOptionRegisterPage : ContentPage
	{
		public GuardVisitOptionRegisterPage (AccesosModel accesos)
		{
			// Loads the XAML elements first, so their bindings resolve against the view model set
			// below.
			InitializeComponent ();
			DialogService dialogService = new DialogService ();
			ConfigService configService = new ConfigService ();
			BindingContext = new GuardVisitOptionRegisterPageViewModel (Navigation, dialogService, configService,
				accesos);
		}
	}
}
