using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
	// Learn more about making custom code visible in the Xamarin.Forms previewer
	// by visiting https://aka.ms/xamarinforms-previewer
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EventItemsList : ContentView
	{
		public EventItemsList()
		{
			// Builds the card from XAML; its bindings use the inherited BindingContext.
			InitializeComponent();
		}
	}
}
