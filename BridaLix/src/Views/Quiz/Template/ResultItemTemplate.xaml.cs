/*
 * Code-behind for a build-time-compiled XAML view; its constructor only loads the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Quiz.Template
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ResultItemTemplate : ContentView
	{
		public ResultItemTemplate ()
		{
			// Creates the child elements declared in the paired XAML.
			InitializeComponent ();
		}
	}
}
