/*
 * Builds the family-search view model with new config and dialog services and this page's
 * Navigation, and clears the contact list's selection whenever the page reappears or the view
 * model sends "UnSelectItem".
 */
using System;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public partial class SearchFamilyPage : ContentPage
    {
        public SearchFamilyPage()
        {
            InitializeComponent();
            // Any SerachFamilyPageViewModel sending "UnSelectItem" resets the list's selection on
            // this page.
            MessagingCenter.Subscribe<SerachFamilyPageViewModel, string>(this, "UnSelectItem", (sender, arg) =>
            {
                lstContacts.SelectedItem = null;
            });
            var configService = new ConfigService();
            var dialogService = new DialogService();

            BindingContext = new SerachFamilyPageViewModel(configService, Navigation, dialogService);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Resetting here means no row is left highlighted when the user returns to the page.
            lstContacts.SelectedItem = null;
        }

    }
}
