/*
 * Code-behind for a popup that shows the given title and message and closes itself through the
 * popup navigation stack when its button raises OnClose.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleDialog
    {
        public SimpleDialog(string title, string message, string buttonText = null)
        {
            InitializeComponent();

            lblTitle.Text = title;
            lblMessage.Text = message;

            // A null or empty label falls back to "Ok".
            if (buttonText != null && buttonText != "")
            {
                btnOk.Text = buttonText;
                return;
            }
            btnOk.Text = "Ok";
        }

        void OnClose(object sender, EventArgs e)
        {
            // Pops the topmost popup, animated.
            PopupNavigation.Instance.PopAsync(animate: true);
        }
    }
}
