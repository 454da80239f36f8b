/*
 * Code-behind for a reservations list page. It binds a view model built from the page's navigation
 * and a new ConfigService, pushes a detail page for a tapped list item, and pushes MyReservations
 * from a tap gesture or a public call.
 */
using System;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.ViewModels.Reservations;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReservationsPage : ContentPage
    {
        public ReservationsPage()
        {
            InitializeComponent();
            ConfigService service = new ConfigService();

            BindingContext = new ReservationsPageViewModel(Navigation, service);

            string model = DeviceInfo.Model;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // On iOS, any model string containing "11" or "10" gets a 45-unit bottom margin on
                // grdMyReservation, and other models keep the margin set in XAML.
                if (model.Contains("11") || model.Contains("10"))
                {
                    grdMyReservation.Margin = new Thickness(0, 0, 0, 45);
                }
            }
        }

        public async void NavigateToMyReservation()
        {
            await Navigation.PushAsync(new MyReservations());
        }

        private async void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The item is read from the list's SelectedItem rather than from the event args, so a
            // null selection pushes nothing.
            ReservationsModel item = (ReservationsModel)((ListView)sender).SelectedItem;

            if (item != null)
            {
                await Navigation.PushAsync(new ReservationsDetailPage(item));
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new MyReservations());
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Clears lstAreas's selection each time the page is shown again.
            lstAreas.SelectedItem = null;
        }
    }
}
