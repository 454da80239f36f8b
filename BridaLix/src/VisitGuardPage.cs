/*
 * Loads the view's markup and, on each OnAppearingView call, binds a freshly built view model.
 */
namespace BridaLix {
	
	
	public partial class VisitGuardPage : global::Xamarin.Forms.ContentView {
		
		public VisitGuardPage() {
			this.InitializeComponent();
		}
		public void OnAppearingView()
		{
			var dialogService = new BridaLix.Services.DialogService();
			var configService = new BridaLix.Services.ConfigService();
			// Each call replaces the previous binding context, so earlier view model state is not
			// kept.
			this.BindingContext = new VisitGuardPageViewModel(Navigation, configService, dialogService);
		}
	}
}
