/*
 * Page that builds its compiled XAML layout, then binds it to a new view model given this page's
 * Navigation.
 */
using BridaLix.ViewModels.Pagos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Pagos
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PagosDetailsCurrentMonthPage : ContentPage
	{

		public PagosDetailsCurrentMonthPage ()
		{
			InitializeComponent ();
			BindingContext = new PagosDetailsCurrentMonthPageViewModel(Navigation);
		}
	}
}
