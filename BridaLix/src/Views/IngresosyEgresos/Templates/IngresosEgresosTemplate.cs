/*
 * Reusable content view whose layout comes from its compiled XAML, with no code-behind logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using UXDivers.Grial;

namespace BridaLix.Views.IngresosyEgresos.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IngresosEgresosTemplate : ContentView
	{
		public IngresosEgresosTemplate()
		{
			// Builds the controls defined in the XAML; without this call the view stays empty.
			InitializeComponent();
		}
	}
}
