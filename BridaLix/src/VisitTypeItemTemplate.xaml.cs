/*
 * Code-behind for a reusable content view whose layout comes only from its XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
	public partial class VisitTypeItemTemplate : ContentView
    {
		public VisitTypeItemTemplate()
		{
			InitializeComponent();
		}
	}
}
