/*
 * Shows prompts in two ways: platform alerts and action sheets through the current MainPage, and
 * custom SimpleDialogNoTitle popups pushed onto the Rg.Plugins popup stack. Alert-based methods
 * await the user's choice and then return it or hand it to a callback. Popup-based methods return
 * once the popup is pushed, not when it closes. Alert calls need Application.Current.MainPage to
 * be set at call time.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using BridaLix;
using BridaLix.Helpers;
using Enums = BridaLix.Helpers.Enums;

namespace BridaLix.Services
{
    public class DialogService : IDialogService
    {
        /// <summary>
        /// Awaiting DisplayAlert means the callback runs only after the user dismisses the alert; a
        /// null callback is skipped.
        /// </summary>
        public async Task ShowError(string message, string title, string buttonText, Action afterHideCallback)
        {
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, buttonText);
            if (afterHideCallback != null)
                afterHideCallback();
        }

        /// <summary>
        /// Follows the same flow as the string overload but shows error.Message, so a null error
        /// throws before any alert appears.
        /// </summary>
        public async Task ShowError(Exception error, string title, string buttonText, Action afterHideCallback)
        {
            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, error.Message, buttonText);
            if (afterHideCallback != null)
                afterHideCallback();
        }

        /// <summary>
        /// Returns as soon as the popup is on the stack; the caller is not held until the user
        /// closes it.
        /// </summary>
        public async Task ShowMessage(string message, string title)
        {
            var Mdialog = new SimpleDialogNoTitle(title, message, null, Enums.DialogType.Nomral);
            await PopupNavigation.Instance.PushAsync(Mdialog);
        }

        public async Task ShowMessage(string message, string title, Enums.DialogType type)
        {
            var Mdialog = new SimpleDialogNoTitle(title, message, null, type);
            await PopupNavigation.Instance.PushAsync(Mdialog);
        }

        public async Task ShowMessage(string message, string title, string buttonText, Action afterHideCallback)
        {
            var Mdialog = new SimpleDialogNoTitle(title, message, buttonText, Enums.DialogType.Nomral);
            // PushAsync completes once the popup is pushed, so the callback runs when the
            // dialog disappears.
            EventHandler onHidden = null;
            // The handler unsubscribes itself first so it fires at most once for this dialog; it
            // is declared as null beforehand so the lambda can refer to itself.
            onHidden = (s, e) =>
            {
                Mdialog.Disappearing -= onHidden;
                afterHideCallback?.Invoke();
            };
            // Subscribing before the push ensures no Disappearing event is missed.
            Mdialog.Disappearing += onHidden;
            await PopupNavigation.Instance.PushAsync(Mdialog);
        }

        public async Task<bool> ShowMessageConfirm(string message, string title, string buttonConfirmText, string buttonCancelText, Action<bool> afterHideCallback)
        {
            // DisplayAlert yields true for the confirm button and false for cancel; that value is
            // both passed to the callback and returned.
            var result = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(title, message, buttonConfirmText, buttonCancelText);
            afterHideCallback?.Invoke(result);
            return result;
        }

        public async Task ShowMessageBox(string message, string title)
        {
            var Mdialog = new SimpleDialogNoTitle(title, message, null, Enums.DialogType.Nomral);
            await PopupNavigation.Instance.PushAsync(Mdialog);
        }

        public async Task Message(string title, string message)
        {
            var Mdialog = new SimpleDialogNoTitle(title, message, null, Enums.DialogType.Nomral);
            await PopupNavigation.Instance.PushAsync(Mdialog);
        }

        /// <summary>
        /// Returns the text of the tapped button, including the cancel or destroy label when one of
        /// those is chosen.
        /// </summary>
        public async Task<string> ShowActionSheet(String Title, String cancel, String distroy, String button1, String button2,
            String button3)
        {
            string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(
                Title,
                cancel,
                distroy,
                button1,
                button2,
                button3);
            return action;
        }

        public async Task<string> ShowActionSheet(String Title, String cancel, String distroy, String button1, String button2)
        {
            string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(
                Title,
                cancel,
                distroy,
                button1,
                button2);
            return action;
        }

        /// <summary>
        /// The params array lets callers pass any number of extra buttons straight to
        /// DisplayActionSheet.
        /// </summary>
        public async Task<string> ShowActionSheet(String Title, String cancel, String distroy, params String[] buttons)
        {
            string action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet(
                Title,
                cancel,
                distroy,
                buttons);
            return action;
        }

        public async Task<bool> MessageActionBool(String Title, String message)
        {
            // The button labels are fixed Spanish texts; true means the first, accepting button
            // was tapped.
            var answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Title, message, "Aceptar", "Cancelar");
            return answer;
        }

        public async Task<bool> MessageActionBool(String Title, String message, String button1, String button2)
        {
            var answer = await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(Title, message, button1, button2);
            return answer;
        }

        public async Task ShowPopupMessage(string message)
        {
            // Only the message is set on the popup.
            var Mdialog = new SimpleDialogNoTitle(string.Empty, message);
            await PopupNavigation.Instance.PushAsync(Mdialog);
        }
    }
}
