/*
 * Shows a popup with a title, a message, one icon chosen by dialog type and a single button that
 * closes it.
 */
using System;
using BridaLix.Helpers.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class SimpleDialogNoTitle : Rg.Plugins.Popup.Pages.PopupPage
    {
        public SimpleDialogNoTitle(string title, string message, string buttonText = null, DialogType type = DialogType.Nomral)
        {
            InitializeComponent();

            lblTitle.Text = title;
            lblMessage.Text = message;

            // Exactly one icon is shown: Sueccess shows iconSeccess, Error shows iconError, and
            // any other value, including Nomral, shows iconMessage.
            switch (type)
            {
                case DialogType.Sueccess:
                    iconMessage.IsVisible = false;
                    iconError.IsVisible = false;
                    iconSeccess.IsVisible = true;
                    break;
                case DialogType.Error:
                    iconMessage.IsVisible = false;
                    iconError.IsVisible = true;
                    iconSeccess.IsVisible = false;
                    break;
                default:
                    iconMessage.IsVisible = true;
                    iconError.IsVisible = false;
                    iconSeccess.IsVisible = false;
                    break;
            }

            // A null or empty buttonText falls back to the label "Ok".
            if (!string.IsNullOrEmpty(buttonText))
            {
                btnOk.Text = buttonText;
            }
            else
            {
                btnOk.Text = "Ok";
            }
        }

        private void OnClose(object sender, EventArgs e)
        {
            // Pops whichever popup is on top of the stack; the task is not awaited, so the handler
            // returns before the pop completes.
            PopupNavigation.Instance.PopAsync();
        }
    }
}
