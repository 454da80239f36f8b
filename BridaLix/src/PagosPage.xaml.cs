/*
 * Loads the compiled XAML layout, then builds a view model from the page's navigation and a config
 * service and binds it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BridaLix.Services;
using BridaLix.ViewModels.Pagos;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PagosPage : ContentPage
	{
		public PagosPage ()
		{
		    InitializeComponent();

            // Each page instance creates its own ConfigService and view model.
            var configService = new ConfigService();

		    var viewModel = new PagosPageViewModel(Navigation, configService);
            
		    BindingContext = viewModel;
		}
	}
}
