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
			// Marks the time zone page as current once its XAML has loaded.
			App.CurrentStringPage = AppPages.TimeZone;
		}
	}
}
