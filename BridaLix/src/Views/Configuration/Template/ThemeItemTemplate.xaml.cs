/*
 * Xamarin.Forms content view whose constructor builds its XAML-declared layout.
 */
using Xamarin.Forms;

namespace BridaLix.Views.Configuration.Template
{
	public partial class ThemeItemTemplate : ContentView
	{
		public ThemeItemTemplate ()
		{
			InitializeComponent ();
		}
	}
}
