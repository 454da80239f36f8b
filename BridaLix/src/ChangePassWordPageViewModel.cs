/*
 * Validates a current, new and confirm password form and posts it to the account password-change
 * endpoint. Each outcome is reported through the injected dialog service. The command built in the
 * constructor is the entry point. ShowItems and Inidcator are bound flags, and ShowItems is turned
 * off only after the server accepts the change.
 */
using System;
using System.Net;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class ChangePassWordPageViewModel : ObservableObject
    {
        public bool ShowItems { get => _showItems; set => SetProperty(ref _showItems, value); }
        public bool Inidcator { get => _inidcator; set => SetProperty(ref _inidcator, value); }
        /// <summary>
        /// This is the bound form data. It is created empty in the constructor so the validation
        /// checks never read through a null model.
        /// </summary>
        public ChangePassWordModel ChangePassWord { get; set; }
        public ICommand ChangepassWordCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService Dialog { get; set; }

        bool _showItems, _inidcator;


        public ChangePassWordPageViewModel(INavigation navigation, IDialogService dialog)
        {
            Navigation = navigation;
            Dialog = dialog;
            ShowItems = true;
            Inidcator = false;
            ChangePassWord = new ChangePassWordModel();
            ChangepassWordCommand = new Command(() => ChangepassWord());
        }

        /// <summary>
        /// Checks run in order: all three fields must be non-empty, then new must equal confirm,
        /// then new must have at least 6 characters. For example, new and confirm both "abc12" pass
        /// the match check but fail the length check with 5 characters. The early returns clear
        /// Inidcator themselves because they skip the last line.
        /// </summary>
        public async void ChangepassWord()
        {
            // Setting this back to true means a form hidden by an earlier success shows again on a
            // new attempt.
            ShowItems = true;
            Inidcator = true;
            if(ChangePassWord.CurrentPassWord != null && ChangePassWord.CurrentPassWord != "" && 
                ChangePassWord.NewPassWord != null && ChangePassWord.NewPassWord != "" && 
                ChangePassWord.ConfirmPassWord != null && ChangePassWord.ConfirmPassWord != "")
            {
                if(ChangePassWord.NewPassWord != ChangePassWord.ConfirmPassWord)
                {
                    await Dialog.ShowMessage(BridaLix.Resx.AppResources.PassNoMatch, BridaLix.Resx.AppResources.MessageDialogTitle);
                    Inidcator = false;
                    return;
                }

                if(ChangePassWord.NewPassWord.Length < 6)
                {
                    await Dialog.ShowMessage(BridaLix.Resx.AppResources.PassErrorFormat, BridaLix.Resx.AppResources.MessageDialogTitle);
                    Inidcator = false;
                    return;
                }

                var service = new HttpHelper<ChangePassWordModel>();
                await service.PostServiceDataAsync("Account/CambiarContraseña", ChangePassWord);
                if(service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    ShowItems = false;
                }
                else if(service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    await Dialog.ShowMessage(BridaLix.Resx.AppResources.PassIncorrect, BridaLix.Resx.AppResources.MessageDialogTitle);
                }
                else if (service.StatusServer.StatusCode == 0)
                {
                    await Dialog.ShowMessage(BridaLix.Resx.AppResources.NoConnection, BridaLix.Resx.AppResources.MessageDialogTitle);
                }
                else
                {
                    await Dialog.ShowMessage(BridaLix.Resx.AppResources.UnExpectedError, BridaLix.Resx.AppResources.MessageDialogTitle);
                }
            }
            else
            {
                await Dialog.ShowMessage(BridaLix.Resx.AppResources.EmptyFields, BridaLix.Resx.AppResources.NoData);
            }

            Inidcator = false;
        }
    }
}
