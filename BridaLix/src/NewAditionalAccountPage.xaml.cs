/*
 * Code-behind for a page that adds an additional account. It binds a view model built with this
 * page's Navigation and a new DialogService. It also handles show/hide toggling for two masked
 * fields, the password and its confirmation. Each field has a show label and a hide label.
 * Focusing a masked field reveals its show label. Leaving it empty hides both labels. Tapping a
 * label swaps which label is visible and flips the field's IsPassword masking.
 */
using System;
using BridaLix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix
{
    public partial class NewAditionalAccountPage : ContentPage
    {
        public NewAditionalAccountPage()
        {
            InitializeComponent();
            var dialogService = new DialogService();
            // The view model receives this page's own Navigation, so any navigation it does acts
            // on the stack holding this page.
            BindingContext = new NewAdtitionalAccountPageViewModel(Navigation, dialogService);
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
            // If the text is already revealed, the labels stay as the last tap left them.
            if (password.IsPassword)
            {
                lblShowPass.IsVisible = true;
            }
        }

        private void Password_OnUnfocused(object sender, FocusEventArgs e)
        {
            // IsPassword is left unchanged here. So if an empty field is left while revealed,
            // neither label shows on the next focus.
            if (string.IsNullOrEmpty(password.Text))
            {
                lblShowPass.IsVisible = false;
                lblHidePass.IsVisible = false;
            }
        }
        /// <summary>
        /// The confirmation field follows the same focus, unfocus and tap rules as the password
        /// field, with its own label pair.
        /// </summary>
        private void ConfirmPassword_OnFocused(object sender, FocusEventArgs e)
        {
            if (confirmPassword.IsPassword)
            {
                lblShowConfirmPass.IsVisible = true;
            }
        }

        private void ConfirmPassword_OnUnfocused(object sender, FocusEventArgs e)
        {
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
