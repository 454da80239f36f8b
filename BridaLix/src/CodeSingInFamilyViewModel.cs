/*
 * Collects an activation code typed into six separate fields, posts it to the server to activate a
 * family member's account, and reports the outcome through the dialog service. The constructor
 * wires ConfirmCodeCommand to ConfirmCode, and on success the page is popped from the injected
 * navigation stack.
 */
using BridaLix.Models;
using BridaLix.Resx;
using BridaLix.Services;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BridaLix
{
    public class CodeSingInFamilyViewModel : ObservableObject
    {
        private CodigoFamiliaModel _Family;
        /// <summary>
        /// Each code box binds to one of these, and ConfirmCode joins them in order from Cod1 to
        /// Cod6.
        /// </summary>
        public string Cod1 { get; set; }
        public string Cod2 { get; set; }
        public string Cod3 { get; set; }
        public string Cod4 { get; set; }
        public string Cod5 { get; set; }
        public string Cod6 { get; set; }
        public CodigoFamiliaModel Family
        {
            get => _Family;
            set
            {
                SetProperty(ref _Family, value, nameof(Family));
            }
        }
        public Command ConfirmCodeCommand { get; set; }
        public Command InfoCodeCommand { get; set; }
        public IDialogService _DialogService { get; set; }
        public INavigation Navigation { get; set; }
        public CodeSingInFamilyViewModel(IDialogService dialogService, INavigation navigation)
        {
            _DialogService = dialogService;
            Navigation = navigation;

            ConfirmCodeCommand = new Command(() => ConfirmCode());
        }
        public async void ConfirmCode()
        {
            // Concatenation treats a null box as empty, so an unfilled box shortens the code. For
            // example, Cod1 "1", Cod2 null and Cod3 to Cod6 "2" to "5" give "12345", length 5,
            // which is rejected below. Only the total length is checked.
            var code = Cod1 + Cod2 + Cod3 + Cod4 + Cod5 + Cod6;
            if (code.Length < 6)
            {
                await _DialogService.ShowMessage("Código incompleto, por favor verifique que el código esté bien escrito", "Aviso");
                return;
            }
            var service = new HttpHelper<UserProfileModel>();

            await service.PostServiceReturnJsonAsync("perfilUsuario/ActivarCuenta", new UserProfileModel
            {
                ActivationCode = code
            });
            // The outcome is read from the helper's StatusServer after the call, not from a return
            // value.
            if (service.StatusServer.StatusCode == HttpStatusCode.OK)
            {
                // On OK, the code waits three seconds, shows the confirmation, starts a GET to
                // ActivacionCuenta with the same code, and pops the page.
                await Task.Delay(3000);
                await _DialogService.ShowMessage("El registro de su familiar ha sido completado", "Resgitro correcto");
                service.GetRestServiceAsync("ActivacionCuenta/" + code);
                await Navigation.PopAsync(true);
            }
            else if (service.StatusServer.StatusCode == HttpStatusCode.BadRequest)
            {
                // A BadRequest reply means the server refused the code.
                await _DialogService.ShowMessage("Código incorrecto, por favor verifique que el código esté bien escrito", "Error");
            }
            else
            {
                await _DialogService.ShowMessage("Error, No se pudo llevar a cabo la operación, por favor inténtelo más tarde", "Registro incorrecto");
            }
        }
    }

}
