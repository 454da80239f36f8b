/*
 * Backs a modal form that checks an email address locally, posts it to
 * Account/RestablecerContraseña and reports the server's answer in a dialog. IsValidEmail decides
 * validity and also records why a check failed: TypeError 1 means a malformed address, and 2 means
 * an empty first attempt. TextChanged reads that state on each edit to hide or show
 * ShowEmailError. As a result, live error feedback begins only after a failed check. IsLoading is
 * raised only once a valid address is being sent.
 */
using BridaLix.Helpers.Enums;
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using System;
using System.Net;
using System.Net.Mail;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class UnlinkDeviceVideModel : ObservableObject
    {       

        public UnlinkDeviceVideModel(INavigation navigation, IDialogService dialogService) : base() 
        {
            Navigation = navigation;
            _DialogService = dialogService;
            ShowEmailError = false;
            SendEmailCommand = new Command(() => SendEmail());
            CloseCommand = new Command(() => Close());
            TextChangedCommand = new Command(() => TextChanged());
        }

        string _email;
        bool _showEmailError;
        /// <summary>
        /// _typeError is both the value exposed through TypeError and the state TextChanged
        /// switches on; 0 means no pending error.
        /// </summary>
        int _typeError;
        string _currentLanguage;
        bool _isLoading;

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                SetProperty(ref _isLoading, value);
            }
        }

        public int TypeError
        {
            get
            {
                return _typeError;
            }
            set
            {
                SetProperty(ref _typeError, value);
            }
        }
        public bool ShowEmailError
        {
            get
            {
                return _showEmailError;
            }
            set
            {
                SetProperty(ref _showEmailError, value);
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                SetProperty(ref _email, value);
            }
        }
        public ICommand TextChangedCommand { get; set; }
        public ICommand SendEmailCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public INavigation Navigation { get; set; }
        public IDialogService _DialogService { get; set; }

        /// <summary>
        /// Invalid input only sets ShowEmailError and sends nothing. For a valid address, the reply
        /// status picks the dialog: 200 shows the sent message and closes this modal, 404 reports
        /// an unknown address, 0 reports no connection, and anything else shows a generic error.
        /// Any exception shows the generic error, and the finally block clears IsLoading in every
        /// case.
        /// </summary>
        public async void SendEmail()
        {
            try
            {
                if (IsValidEmail(Email))
                {
                    ShowEmailError = false;
                    IsLoading = true;
                    HttpHelper<PassWordRecoveryModel> service = new HttpHelper<PassWordRecoveryModel>();
                    await service.PostServiceDataNoReturnAsync("Account/RestablecerContraseña", new PassWordRecoveryModel { Email = Email});

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        await _DialogService.ShowMessage(AppResources.ReadEmialInstructions, AppResources.EmailSent);
                        // The modal is closed only after the dialog call returns.
                        await Navigation.PopModalAsync(true);
                    }
                    else if (service.StatusServer.StatusCode == HttpStatusCode.NotFound)
                    {
                        await _DialogService.ShowMessage(AppResources.MailNoFound, AppResources.EmailNoSent);
                    }
                    else if (service.StatusServer.StatusCode == 0)
                    {
                        await _DialogService.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                    }
                    else
                    {
                        await _DialogService.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                    }

                }
                else
                {
                    ShowEmailError = true;
                }
            }
            catch
            {
                IsLoading = false;
                await _DialogService.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
            }
            finally
            {
                IsLoading = false;
            }
        }
        public async void Close()
        {
            await Navigation.PopModalAsync(true);
        }

        /// <summary>
        /// Case 1 re-runs the full check on each edit. Once it passes, the error is hidden and
        /// _typeError is written directly back to 0, bypassing the TypeError setter, which stops
        /// live checking. Case 2 only tracks whether anything was typed; for example, "a" hides the
        /// error although "a" is not valid.
        /// </summary>
        public void TextChanged()
        {
            switch (_typeError)
            {
                case 1:
                    if (IsValidEmail(Email))
                    {
                        ShowEmailError = false;
                        _typeError = 0;
                    }
                    break;
                case 2:
                    if (Email.Length > 0)
                    {
                        ShowEmailError = false;
                    }
                    else
                    {
                        ShowEmailError = true;
                    }
                    break;
            }
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                var addr = new MailAddress(email);
                var host = addr.Host.Split('.');

                if (host.Length == 1)
                {
                    TypeError = 1;
                    return false;
                }
                else if (host.Length > 1)
                {
                    if (host[host.Length - 1].Length < 2)
                    {
                        TypeError = 1;
                        return false;
                    }
                }
                else
                {
                    TypeError = 1;
                    return false;
                }                

                return addr.Address == email;
            }
            catch
            {
                // Empty or null input counts as type 2 only when no error is pending. An address
                // that was malformed and then cleared therefore stays at type 1, and TextChanged
                // keeps re-validating it.
                if ((email == "" || email == null) && _typeError == 0)
                {
                    TypeError = 2;
                }
                else
                {
                    TypeError = 1;
                }
                return false;
            }
        }
    }
}
