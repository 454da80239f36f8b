/*
 * Code-behind for a page that binds a view model built from the page's Navigation, a new dialog
 * service and the given id, then manages show/hide toggles for two masked entries. Each entry has
 * a show label and a hide label, and tapping either one swaps which label is visible and flips the
 * entry's IsPassword. Gaining focus reveals the show label only while the text is masked, and
 * losing focus with empty text hides both labels. The two entries use mirrored handlers and share
 * no state beyond their controls.
 */
using System;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public partial class ReStartAccountPage : ContentPage
    {
        public ReStartAccountPage(long id)
        {
            InitializeComponent();
            var dialogService = new DialogService();
            // The id is handed to the view model unchanged, together with this page's Navigation.
            BindingContext = new ReStartAccountPageViewModel(Navigation, dialogService, id);
        }

        private void lblShowPass_OnTapped(object sender, EventArgs e)
        {
            lblShowPass.IsVisible = false;
            lblHidePass.IsVisible = true;
            password.IsPassword = false;
        }

        private void lblHidePass_OnTapped(object sender, EventArgs e)
        {
            lblShowPass.IsVisible = true;
            lblHidePass.IsVisible = false;
            password.IsPassword = true;
        }

        private void Password_OnFocused(object sender, FocusEventArgs e)
        {
            // If the text is already revealed, the hide label is still showing and the labels are
            // left alone.
            if (password.IsPassword)
            {
                lblShowPass.IsVisible = true;
            }
        }

        private void Password_OnUnfocused(object sender, FocusEventArgs e)
        {
            // When text remains, the labels keep their current state after unfocus, and IsPassword
            // is never changed here in either case.
            if (string.IsNullOrEmpty(password.Text))
            {
                lblShowPass.IsVisible = false;
                lblHidePass.IsVisible = false;
            }
        }

        private void ConfirmPassword_OnFocused(object sender, FocusEventArgs e)
        {
            if (confirmPassword.IsPassword)
            {
                lblShowConfirmPass.IsVisible = true;
            }
        }

        private void ConfirmPassword_OnUnfocused(object sender, FocusEventArgs e)
        {
            // This follows the same rule as the password entry's unfocus handler.
            if (string.IsNullOrEmpty(confirmPassword.Text))
            {
                lblShowConfirmPass.IsVisible = false;
                lblHideConfirmPass.IsVisible = false;
            }
        }

        private void lblShowConfirmPass_OnTapped(object sender, EventArgs e)
        {
            lblShowConfirmPass.IsVisible = false;
            lblHideConfirmPass.IsVisible = true;
            confirmPassword.IsPassword = false;
        }

        private void lblHideConfirmPass_OnTapped(object sender, EventArgs e)
        {
            lblShowConfirmPass.IsVisible = true;
            lblHideConfirmPass.IsVisible = false;
            confirmPassword.IsPassword = true;
        }
    }
}
