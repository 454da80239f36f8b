/*
 * Saves a payment receipt image shown in a web view to the device. GuardarImagenCommand runs
 * GuardarImagen against the WebviewSetUARender given to the constructor. GuardarImagen reads a
 * select element through JavaScript and picks one of two images by its value. It then decodes the
 * image's PNG data URI to bytes and saves them through the ISaveImage dependency service, once the
 * platform permission is granted. Any exception is swallowed by an empty catch.
 */
using System;
using BridaLix.DependencyServices;
using BridaLix.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace BridaLix.ViewModels.PagosAutomaticos
{
    public class PagosAutomaticosPageViewModel
    {
        public IDialogService _DialogService { get; set; }
        public Xamarin.Forms.Command GuardarImagenCommand { get; set; }

        public PagosAutomaticosPageViewModel(WebviewSetUARender Navegador)
        {
            // A DialogService is created here rather than received, so this view model always uses
            // that implementation.
            _DialogService = new DialogService();
            GuardarImagenCommand = new Xamarin.Forms.Command(()=>GuardarImagen(Navegador));
        }

        async void GuardarImagen(WebviewSetUARender Navegador)
        {
            try
            {
                string mensaje = "";
                string imagenDescargada = null;
                var valorSelect = await Navegador.EvaluateJavaScriptAsync("document.getElementById('selectorMetodo').value");

                // Only the values "1" and "3" select an image. Any other value leaves
                // imagenDescargada null, and the method ends without saving or showing a message.
                if (valorSelect == "1")
                {
                    imagenDescargada = await Navegador.EvaluateJavaScriptAsync("document.getElementById('pagoTiendaOpenPay').getAttribute('src')");
                }
                else if (valorSelect == "3")
                {
                    imagenDescargada = await Navegador.EvaluateJavaScriptAsync("document.getElementById('pagoBancoOpenPay').getAttribute('src')");
                };

                if (imagenDescargada != null)
                {
                    // Only the PNG data-URI prefix is removed, leaving the base64 payload that
                    // FromBase64String decodes.
                    imagenDescargada = imagenDescargada.Replace("data:image/png;base64,", "");
                    var bytes = Convert.FromBase64String(imagenDescargada);
                    // Built from the current time in the culture's default format. Slashes become
                    // dashes, dots are dropped and spaces become underscores, giving a usable file
                    // name.
                    var nombreImagen = "Recibo para pago " + DateTime.Now.ToString().Replace("/", "-").Replace(".", "").Replace(" ", "_") + ".png";
                    // Stays Unknown on platforms other than iOS and Android. That leads to the
                    // else branch, where neither request runs and nothing is saved.
                    var status = PermissionStatus.Unknown;

                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        status = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
                        mensaje = "El recibo para pago se ha descargado correctamente. Puede encontrarlo en imágenes";
                    }
                    else if (Device.RuntimePlatform == Device.Android)
                    {
                        status = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
                        mensaje = "El recibo para pago se ha descargado correctamente. Puede encontrarlo en imágenes en la carpeta Bridalix";
                    }

                    // The image is saved only if permission was already granted. Otherwise the
                    // permission is requested and nothing is saved, so the user must run the
                    // command again after granting it.
                    if (status == PermissionStatus.Granted)
                    {
                        await DependencyService.Get<ISaveImage>().Show(nombreImagen, bytes, "/Bridalix");
                        await _DialogService.ShowMessage(mensaje, "Mensaje");
                    }
                    else
                    {
                        if (Device.RuntimePlatform == Device.iOS)
                        {
                            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Photos);
                        }
                        else if (Device.RuntimePlatform == Device.Android)
                        {
                            await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
