/*
 * Builds a details page from compiled XAML and binds it to a view model created from the passed
 * IngresoEgresoDetallesModel.
 */
using BridaLix.Models;
using BridaLix.ViewModels.IngresosyEgresos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.IngresosyEgresos
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IngresoDetailsPage : ContentPage
	{
		public IngresoDetailsPage(IngresoEgresoDetallesModel ingreso)
		{
			this.InitializeComponent();
			// Set after InitializeComponent so the loaded XAML bindings resolve against this view
			// model.
			this.BindingContext = new IngresoDetailsPageViewModel(ingreso);
		}
	}
}
