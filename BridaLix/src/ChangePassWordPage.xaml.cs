/*
 * Code-behind for a password-change page that binds a view model and lets the user reveal or mask
 * each of three password entries: current, new and confirmation. Each entry has a pair of labels
 * that act as show and hide toggles, and each entry uses the same three-step pattern. Focusing a
 * masked entry reveals its show label. Tapping a label swaps it for the other and flips the
 * entry's IsPassword. Leaving an empty entry hides both labels. The labels and IsPassword stay in
 * step only through these handlers.
 */
using System;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassWordPage : ContentPage
    {
        public ChangePassWordPage()
        {
            // Creates the named entries and labels that every handler below reads.
            InitializeComponent();

            var dialogService = new DialogService();
            // The view model gets this page's Navigation and a DialogService created for this page
            // instance.
            BindingContext = new ChangePassWordPageViewModel(Navigation, dialogService);
        }

        /// <summary>
        /// The show label appears only while the text is masked; an unmasked entry keeps its labels
        /// unchanged.
        /// </summary>
        private void CurrentPassword_OnFocused(object sender, FocusEventArgs e)
        {
            if (currentPassword.IsPassword)
            {
                lblCurrentShowPass.IsVisible = true;
            }
        }

        private void CurrentPassword_OnUnfocused(object sender, FocusEventArgs e)
        {
            // A non-empty entry keeps its current toggle. If it is cleared while unmasked,
            // IsPassword stays false, so its next focus shows no label.
            if (string.IsNullOrEmpty(currentPassword.Text))
            {
                lblCurrentShowPass.IsVisible = false;
                lblCurrentHidePass.IsVisible = false;
            }
        }

        private void lblCurrentShowPass_OnTapped(object sender, EventArgs e)
        {
            // Each tap leaves exactly one of the pair visible, matching the entry's masking.
            lblCurrentShowPass.IsVisible = false;
            lblCurrentHidePass.IsVisible = true;
            currentPassword.IsPassword = false;
        }

        private void lblCurrentHidePass_OnTapped(object sender, EventArgs e)
        {
            lblCurrentShowPass.IsVisible = true;
            lblCurrentHidePass.IsVisible = false;
            currentPassword.IsPassword = true;
        }

        /// <summary>
        /// Same pattern as the current-password handlers, applied to the new-password entry.
        /// </summary>
        private void NewPassword_OnFocused(object sender, FocusEventArgs e)
        {
            if (newPassword.IsPassword)
            {
                lblNewShowPass.IsVisible = true;
            }
        }

        private void NewPassword_OnUnfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(newPassword.Text))
            {
                lblNewShowPass.IsVisible = false;
                lblNewHidePass.IsVisible = false;
            }
        }

        private void lblNewShowPass_OnTapped(object sender, EventArgs e)
        {
            lblNewShowPass.IsVisible = false;
            lblNewHidePass.IsVisible = true;
            newPassword.IsPassword = false;
        }

        private void lblNewHidePass_OnTapped(object sender, EventArgs e)
        {
            lblNewShowPass.IsVisible = true;
            lblNewHidePass.IsVisible = false;
            newPassword.IsPassword = true;
        }

        /// <summary>
        /// Same pattern again for the confirmation entry.
        /// </summary>
        private void ConfirmNewPassword_OnFocused(object sender, FocusEventArgs e)
        {
            if (confirmNewPassword.IsPassword)
            {
                lblConfirmNewShowPass.IsVisible = true;
            }
        }

        private void ConfirmNewPassword_OnUnfocused(object sender, FocusEventArgs e)
        {
            if (string.IsNullOrEmpty(confirmNewPassword.Text))
            {
                lblConfirmNewShowPass.IsVisible = false;
                lblConfirmNewHidePass.IsVisible = false;
            }
        }

        private void lblConfirmNewShowPass_OnTapped(object sender, EventArgs e)
        {
            lblConfirmNewShowPass.IsVisible = false;
            lblConfirmNewHidePass.IsVisible = true;
            confirmNewPassword.IsPassword = false;
        }

        private void lblConfirmNewHidePass_OnTapped(object sender, EventArgs e)
        {
            lblConfirmNewShowPass.IsVisible = true;
            lblConfirmNewHidePass.IsVisible = false;
            confirmNewPassword.IsPassword = true;
        }
    }
}
