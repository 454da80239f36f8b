/*
 * Loads the page's XAML, then binds it to a view model given its navigation, new dialog and config
 * services, the visit and access.
 */
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
	public partial class ScheduleRegisterPage : ContentPage
	{
		public ScheduleRegisterPage(VisitModel visit, AccesosModel acceso)
		{
			InitializeComponent();

			this.BindingContext = new ScheduleRegisterPageViewModel(
				this.Navigation,
				new DialogService(),
				new ConfigService(),
				visit,
				acceso
			);
		}
	}
}
