/*
 * Builds a Xamarin.Forms page whose bindings come from a view model given this page's navigation
 * and the caller's gate parameters.
 */
using BridaLix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessVisitReporPage : ContentPage
    {
		public AccessVisitReporPage(OpenGateParameterModel openGateParameter)
		{
			InitializeComponent();
            // Set after InitializeComponent, so the children built from XAML inherit this view
            // model.
            this.BindingContext = new AccessVisitReporPageViewModel(this.Navigation, openGateParameter);
		}
 
    }
}
