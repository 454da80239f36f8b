/*
 * Code-behind for a XAML-compiled ContentView; its constructor only builds the markup-defined
 * content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class GeneralNotificationItemTemplate : ContentView
	{
		public GeneralNotificationItemTemplate()
		{
			// Without this call, the view's XAML children are never created.
			InitializeComponent();
		}
	}
}
