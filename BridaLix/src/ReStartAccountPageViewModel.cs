/*
 * Resets the credentials of a resident's account identified by the id passed to the constructor.
 * ReStartAccount validates the typed password pair and posts the model to
 * Residentes/ReStartAccount. On an OK reply it swaps in the server's reply and switches ShowItems
 * off and ShowSuccess on. Copy and ShareAccount then build a fixed text from the returned UserName
 * and PassWord for the clipboard or the share sheet.
 */
using BridaLix.Models;
using BridaLix.Services;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix
{
    public class ReStartAccountPageViewModel : ObservableObject
    {
        private AditionalAccountModel _aditionalAccount;
        /// <summary>
        /// ShowItems and ShowSuccess are set together. They are true and false before each request,
        /// and false and true only after an OK reply. A failed request leaves the form showing.
        /// </summary>
        private bool _showItems;
        private bool _showSuccess;

        public bool ShowItems
        {
            get => _showItems;
            set
            {
                SetProperty(ref _showItems, value, nameof(ShowItems));
            }
        }
        public bool ShowSuccess
        {
            get => _showSuccess;
            set
            {
                SetProperty(ref _showSuccess, value, nameof(ShowSuccess));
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
        public ICommand ReStartAccountCommand { get; set; }

        public IDialogService Dialog { get; set; }
        public INavigation Navigation { get; set; }
        public ReStartAccountPageViewModel(INavigation navigation, IDialogService dialog, long id)
        {
            Dialog = dialog;
            Navigation = navigation;
            ShowItems = true;
            ShowSuccess = false;
            // Only ResidentId is set. The password fields start null, which the validation treats
            // the same as empty.
            AditionalAccount = new AditionalAccountModel
            {
                ResidentId = id
            };
            ShareAccountCommand = new Command(() => ShareAccount());
            CopyCommand = new Command(() => Copy());
            ReStartAccountCommand = new Command(() =>  ReStartAccount());
        }

        /// <summary>
        /// Until a reset succeeds, UserName and PassWord are those of the form model, and a null
        /// value concatenates as empty.
        /// </summary>
        public async void Copy()
        {
            await Clipboard.SetTextAsync("Cuenta bridalix \n\nUsuario: " + AditionalAccount.UserName + " \nContraseña: " + AditionalAccount.PassWord);
        }
        public async void ShareAccount()
        {
            await Share.RequestAsync(new ShareTextRequest
            {
                Text = "Cuenta bridalix \n\nUsuario: " + AditionalAccount.UserName + " \nContraseña: " + AditionalAccount.PassWord,
                Title = "Cuenta Bridalix"
            });
        }
        public async void ReStartAccount()
        {
            // Each attempt returns to the form view before validating.
            ShowItems = true;
            ShowSuccess = false;
            // Both fields must be non-null and non-empty. Otherwise only the incomplete-data
            // message is shown.
            if (AditionalAccount.PassWord != null && AditionalAccount.PassWord != "" &&
                AditionalAccount.ConfirmPassword != null && AditionalAccount.ConfirmPassword != "")
            {
                if (AditionalAccount.PassWord != AditionalAccount.ConfirmPassword)
                {
                    await Dialog.ShowMessage("Las contraseña no coincide", "Aviso");
                    return;
                }

                // Equality is checked first, then length. "12345" is rejected and "123456" passes.
                if (AditionalAccount.PassWord.Length < 6)
                {
                    await Dialog.ShowMessage("Las contraseñas debe ser mayor a 6 caracteres", "Aviso");
                    return;
                }

                var service = new HttpHelper<AditionalAccountModel>();
                // ResidentId is posted together with both password fields.
                var result = await service.PostServiceDataAsync("Residentes/ReStartAccount", AditionalAccount);
                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    // The reply replaces the model, so later Copy and Share calls use the
                    // credentials the server returned.
                    AditionalAccount = result;
                    ShowItems = false;
                    ShowSuccess = true;

                }
                else if (service.StatusServer.StatusCode == 0)
                {
                    // A status of 0 means no HTTP reply was received and is reported as a
                    // connection problem. Any other non-OK status gets the generic error message.
                    await Dialog.ShowMessage("Por favor revise su conexión a Internet", "Problemas de conexión");
                }
                else
                {
                    await Dialog.ShowMessage("Ocurrió un error inesperado, por favor inténtelo más tarde", "Aviso");
                }
            }
            else
            {
                await Dialog.ShowMessage("Por favor revise los campos obligatorios", "Datos incompletos");
            }
        }
    }

}
