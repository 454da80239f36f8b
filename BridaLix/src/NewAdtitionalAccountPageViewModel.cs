/*
 * Creates an additional account. The form binds to AditionalAccount, and CreateNewAccount
 * validates the password pair and posts the model. On success it replaces the model with the
 * server's reply, which carries the user name and password. Copy and ShareAccount put those
 * credentials on the clipboard or into the platform share sheet. A successful creation sends
 * "UpdateUserProfile" through MessagingCenter, so a subscribed profile view model reloads.
 */
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Net;
using System.Net.Mail;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix
{
    public class NewAdtitionalAccountPageViewModel : ObservableObject
    {
        private AditionalAccountModel _aditionalAccount;
        /// <summary>
        /// True while the form is in use. It is set false only after a successful creation.
        /// </summary>
        private bool _showItems;
        private bool _isloading;
        public bool Isloading
        {
            get => _isloading;
            set
            {
                SetProperty(ref _isloading, value, nameof(Isloading));
            }
        }

        public bool ShowItems
        {
            get => _showItems;
            set
            {
                SetProperty(ref _showItems, value, nameof(ShowItems));
            }
        }
        public AditionalAccountModel AditionalAccount
        {
            get => _aditionalAccount;
            set
            {
                SetProperty(ref _aditionalAccount, value, nameof(AditionalAccount));
            }
        }

        public ICommand ShareAccountCommand { get; set; }
        public ICommand CopyCommand { get; set; }
        public ICommand CreateNewAccountCommand { get; set; }

        public IDialogService Dialog { get; set; }
        public INavigation Navigation { get; set; }
        public NewAdtitionalAccountPageViewModel(INavigation navigation, IDialogService dialog)
        {
            Dialog = dialog;
            Navigation = navigation;
            ShowItems = true;
            // Fields start as empty strings. The validation in CreateNewAccount treats empty and
            // null alike, so an untouched form fails the required-fields check.
            AditionalAccount = new AditionalAccountModel
            {
                ConfirmPassword = "",
                Email = "",
                LastName = "",
                Name = "",
                PassWord  = ""
            };
            CreateNewAccountCommand = new Command(() => CreateNewAccount());
            ShareAccountCommand = new Command(() =>  ShareAccount());
            CopyCommand = new Command(() => Copy());
        }

        /// <summary>
        /// Copy and ShareAccount build the same text from localized labels plus UserName and
        /// PassWord. The text holds real credentials only after a successful creation has replaced
        /// AditionalAccount. Before that, UserName is not set and concatenates as empty.
        /// </summary>
        public async void Copy()
        {
            await Clipboard.SetTextAsync(AppResources.Accountfracx + "\n\n" + AppResources.AccountUserLabel + ": " + AditionalAccount.UserName + " \n" + AppResources.Password + ": " + AditionalAccount.PassWord);
        }
        public async void ShareAccount()
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = AppResources.Accountfracx + "\n\n" + AppResources.AccountUserLabel + ": " + AditionalAccount.UserName + " \n" + AppResources.Password + ": " + AditionalAccount.PassWord,
                Title = AppResources.Accountfracx
            });
        }
        public async void CreateNewAccount()
        {
            try
            {
                // Each attempt starts back in form mode.
                ShowItems = true;

                // Both password fields must be non-null and non-empty before any other check runs.
                // Otherwise the FieldsNeeded message is shown.
                if (AditionalAccount.PassWord != null && AditionalAccount.PassWord != "" &&
                    AditionalAccount.ConfirmPassword != null && AditionalAccount.ConfirmPassword != "")
                {
                    if (AditionalAccount.PassWord != AditionalAccount.ConfirmPassword)
                    {
                        await Dialog.ShowMessage(AppResources.PassNoMatch, AppResources.MessageDialogTitle);
                        return;
                    }

                    // Length is checked only after equality. "abc12" is rejected and "abc123"
                    // passes.
                    if (AditionalAccount.PassWord.Length < 6)
                    {
                        await Dialog.ShowMessage(AppResources.PassErrorFormat, AppResources.MessageDialogTitle);
                        return;
                    }
                    Isloading = true;
                    var service = new HttpHelper<AditionalAccountModel>();
                    // The whole model, including the confirmation field, is posted. The result is
                    // used only when the status is OK.
                    var result = await service.PostServiceDataAsync("Residentes/CreateAditionalAccount", AditionalAccount);
                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        // This replacement supplies the user name and password that Copy and
                        // ShareAccount read.
                        AditionalAccount = result;
                        ShowItems = false;
                        // The message carries an empty argument. UserProfielPageViewModel
                        // subscribes to this sender type and message name and reloads its data.
                        MessagingCenter.Send<NewAdtitionalAccountPageViewModel, string>(this, "UpdateUserProfile", "");

                    }
                    else if (service.StatusServer.StatusCode == 0)
                    {
                        // A status code of 0 is not an HTTP status. It is handled as a lack of
                        // connection.
                        await Dialog.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                    }
                    else
                    {
                        await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                    }
                }
                else
                {
                    await Dialog.ShowMessage(AppResources.FieldsNeeded, AppResources.IncompleteFields);
                }

               
            }
            catch (Exception)
            {
                // The finally block also clears Isloading, so the flag is reset on every exit
                // path, including the early returns made before it was set.
                await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                Isloading = false;
            }
            finally { Isloading = false; }
        }
        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new System.Net.Mail.MailAddress(email);
                string[] checkdomain = addr.Host.Split('.');
                if (checkdomain.Length == 1)
                {
                    return false;
                }
                if (checkdomain.Length > 1)
                {
                    if (checkdomain[checkdomain.Length - 1].Length < 2)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
                return addr.Address == email;
            }
            catch
            {
                return false;
            }
          
        }
    }

}
