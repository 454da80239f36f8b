/*
 * Code-behind for a XAML page that binds to itself, records itself as the current page, and offers
 * a command that opens a URL.
 */
using System;


namespace BridaLix
{
    using BridaLix.Helpers;
    using Xamarin.Forms;

	public partial class TimeZoneMessagePage : ContentPage
	{
		public TimeZoneMessagePage ()
		{
			InitializeComponent ();
			// Using the page itself as binding context lets its XAML bind to the command property
			// below.
			BindingContext = this;
			App.CurrentStringPage = AppPages.TimeZone;
		}

		public Command<string> PliticaPrivacidadCommand { get; } = new Command<string>(async (url) => await Xamarin.Essentials.Launcher.OpenAsync(url));
	}
}
