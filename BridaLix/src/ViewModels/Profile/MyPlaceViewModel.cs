/*
 * Links another user account to the signed-in one. The view fills Model's Usuario and Password,
 * and OkCommand runs Ok. Ok validates them, posts the model to "Account/LigarCuenta" and reacts to
 * the reply with dialogs and navigation. CloseCommand only pops the page. Ok always ends by
 * clearing IsLoading and sending "UpdateUserProfile" through MessagingCenter, whatever happened
 * before.
 */
using System;
using System.Net;
using System.Timers;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Resx;
using Newtonsoft.Json;
using BridaLix.Repositories;
using Xamarin.Forms;

namespace BridaLix.ViewModels.Profile
{
    public class MyPlaceViewModel : ObservableObject
    {
        /// <summary>
        /// Holds the credentials the user types; it starts as a new LoginModel so the bindings have
        /// an object to write into.
        /// </summary>
        LoginModel _model;
        NotifyRepository _notifyRepository;
        bool _isLoading;


        public bool IsLoading { get => _isLoading; set => SetProperty(ref _isLoading, value); }

        public LoginModel Model { get => _model; set => SetProperty(ref _model, value); }

        public System.Windows.Input.ICommand CloseCommand { get; set; }

        public System.Windows.Input.ICommand OkCommand { get; set; }

        public INavigation Navigation { get; set; }

        public IDialogService Dialog { get; set; }

        public MyPlaceViewModel(INavigation navigation, IDialogService dialog):base(false)
        {
            Dialog = dialog;
            Navigation = navigation;
            // A fresh empty model each time the view model is built, so nothing typed earlier
            // carries over.
            Model = new LoginModel();
            _notifyRepository = new NotifyRepository();
            CloseCommand = new Command(() => Close());
            OkCommand = new Command(() => Ok());
        }

        public async void Ok()
        {
            try
            {
                
                try
                {
                    IsLoading = true;

                    // Runs before the validation below, so the stored user is saved even when the
                    // form is then rejected.
                    var user = App.LocalStringStorage.GetLocalData("UsuarioResidente");
                    _notifyRepository.SaveUser(user);

                    // An empty or whitespace-only user stops here. The return still passes through
                    // the outer finally, which clears IsLoading and sends the notification.
                    if (string.IsNullOrEmpty(Model.Usuario) || string.IsNullOrWhiteSpace(Model.Usuario))
                    {
                        await Dialog.ShowMessage("Por favor introduzca el usuario que desea ligar", "aviso");
                        return;
                    }
                    if (string.IsNullOrEmpty(Model.Password) || string.IsNullOrWhiteSpace(Model.Password))
                    {
                        await Dialog.ShowMessage("Falta contraseña", "aviso");
                        return;
                    }

                    var service = new HttpHelper<LoginModel>();

                    // The device code is attached just before posting, so whatever
                    // App.DeviceLoginCode holds at this moment is sent with the credentials.
                    Model.DeviceLoginCode = App.DeviceLoginCode.deviceCode;
                    var model = await service.PostServiceDataModelAsync("Account/LigarCuenta", Model);

                    if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                    {
                        // With an OK status, the body's Error flag decides the outcome. When it is
                        // false the account was added and the page closes; when it is true the
                        // message text selects the branch.
                        if (!model.Error)
                        {                            
                            await Dialog.ShowMessage("Cuenta agregada correctamente", "Aviso");
                            await Navigation.PopAsync();

                        }
                        else if (model.Message == "Dispositivo ligado")
                        {
                            // The exact text "Dispositivo ligado" selects the unlink path. The
                            // callback opens UnlinkDevicesPage modally only when it receives true.
                            await Dialog.ShowMessageConfirm("Para iniciar sesión en otro dispositivo es necesario que su cuenta esté desligada", "Su cuenta está ligada a otro dispositivo (móvil)", "Desligar", "Cancelar", async (x) => {
                                if (x)
                                {
                                    await Navigation.PushModalAsync(new UnlinkDevicesPage());
                                }
                            });
                        }
                        else
                        {
                            await Dialog.ShowMessage(model.Message, "Aviso");
                        }
                    }
                    else if(service.StatusServer.StatusCode == 0)
                    {
                        await Dialog.ShowMessage(AppResources.NoConnection, AppResources.MessageDialogTitle);
                    }
                    else
                    {
                        await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);
                    }


                }
                catch
                {
                    // Any exception from the request or the dialogs above ends here with the
                    // generic error message.
                    await Dialog.ShowMessage(AppResources.UnExpectedError, AppResources.MessageDialogTitle);

                }
      
            }
            finally
            {
                IsLoading = false;
                // Sent on every exit from Ok, including validation failures and errors.
                MessagingCenter.Send(this, "UpdateUserProfile", "");
            }
        }
        public async void Close()
        {
            // Close only pops the page; nothing typed is sent or stored.
            await Navigation.PopAsync();
        }

    }
}
