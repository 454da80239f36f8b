/*
 * Popup page that fills a title label, a message label and one button's caption from its
 * constructor; tapping the button pops the top popup.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class SimpleDialogNoTitleInverse : PopupPage
    {
        public SimpleDialogNoTitleInverse(string title, string message, string buttonText = null)
        {
            InitializeComponent();

            lblTitle.Text = title;
            lblMessage.Text = message;
            // A null or empty caption falls back to "Ok".
            if (buttonText != null && buttonText != "")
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
            // Pops whichever popup is on top of the popup stack, which is this page only if it was
            // pushed last.
            PopupNavigation.Instance.PopAsync();
        }
    }
}
