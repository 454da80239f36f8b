/*
 * Xamarin.Forms page that binds to a view model built from its navigation and a new dialog
 * service, and clears the list selection whenever it reappears.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Achievement : ContentPage
	{
        public Achievement()
		{
			// Builds the XAML controls, including lstNotify, before the binding context is set.
			InitializeComponent ();
            var dialogService = new DialogService();
            BindingContext = new AchievementViewModel(Navigation, dialogService);
        }

        /// <summary>
        /// DeseleccionAr del selected el listView
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            lstNotify.SelectedItem = null;
        }
    }
}
