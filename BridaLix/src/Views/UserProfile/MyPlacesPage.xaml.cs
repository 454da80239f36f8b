/*
 * Builds a page whose binding context is a view model given the page's navigation and a new dialog
 * service, and lets the user toggle a password entry between masked and plain text through two
 * labels, of which at most one is shown by these handlers.
 */
using BridaLix.Services;
using BridaLix.ViewModels.Profile;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.UserProfile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPlacesPage
    {
        public MyPlacesPage()
        {
            InitializeComponent();

            var dialogService = new DialogService();

            BindingContext = new MyPlaceViewModel(Navigation, dialogService);
        }

        private void CurrentPassword_OnFocused(object sender, FocusEventArgs e)
        {
            if (currentPassword.IsPassword == true)
            {
                lblCurrentShowPass.IsVisible = true;
            }
        }

        private void CurrentPassword_OnUnfocused(object sender, FocusEventArgs e)
        {
            // The labels stay visible on unfocus while text remains, so the user can still reveal
            // what was typed.
            if (string.IsNullOrEmpty(currentPassword.Text))
            {
                lblCurrentShowPass.IsVisible = false;
                lblCurrentHidePass.IsVisible = false;
            }
        }

        private void lblCurrentShowPass_OnTapped(object sender, EventArgs e)
        {
            lblCurrentShowPass.IsVisible = false;
            lblCurrentHidePass.IsVisible = true;
            // Unmasks the entry; the hide tap reverses this.
            currentPassword.IsPassword = false;
        }

        private void lblCurrentHidePass_OnTapped(object sender, EventArgs e)
        {
            lblCurrentShowPass.IsVisible = true;
            lblCurrentHidePass.IsVisible = false;
            currentPassword.IsPassword = true;
        }
    }
}
