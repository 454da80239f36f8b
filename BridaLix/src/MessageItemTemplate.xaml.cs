/*
 * Code-behind for a content view whose XAML is compiled at build time.
 */
namespace BridaLix
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class MessageItemTemplate : ContentView
	{
		public MessageItemTemplate ()
		{
			// Builds the XAML-declared children; must run before they are used.
			InitializeComponent ();
		}
	}
}
