/*
 * Lets the user choose or take a photo of a receipt, scale it to at most 700 pixels wide, and
 * submit it with a description, an amount and a note. Picking or taking a photo only sets Imagen
 * and turns on IsPhotoLoading. CambiarTamanioImagen must then be called with the image's
 * dimensions; it fills the upload bytes and sets IsPhotoTaken. Sending happens in two steps: the
 * image is uploaded first, and its returned name is then posted with the receipt data. The flow
 * ends by broadcasting "RecargarComprobantes" and popping the page.
 */
using BridaLix.DependencyServices;
using BridaLix.Models;
using BridaLix.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.ViewModels.ComprobantesAportaciones
{
    public class EnviarComprobanteBasicoViewModel : ObservableObject
    {
        /// <summary>
        /// The last photo that was picked or taken; CambiarTamanioImagen reads its stream.
        /// </summary>
        private MediaFile _file;
        /// <summary>
        /// Bytes that EnviarImagen uploads; they are assigned only in CambiarTamanioImagen.
        /// </summary>
        private byte[] _resizedImage;

        private Stream _comprobante;
        /// <summary>
        /// Image stream for the view, built from the scaled bytes or from a fresh stream of the
        /// original file.
        /// </summary>
        public Stream Comprobante
        {
            get { return _comprobante; }
            set { SetProperty(ref _comprobante, value); }
        }
        private string _imagen;
        public string Imagen
        {
            get { return _imagen; }
            set { SetProperty(ref _imagen, value); }
        }

        private bool _isPhotoLoading;
        public bool IsPhotoLoading
        {
            get { return _isPhotoLoading; }
            set { SetProperty(ref _isPhotoLoading, value); }
        }
        /// <summary>
        /// Set only by CambiarTamanioImagen, not by picking a photo; EnviarImagen refuses to send
        /// while it is false.
        /// </summary>
        private bool _IsPhotoTaken;
        public bool IsPhotoTaken
        {
            get { return _IsPhotoTaken; }
            set { SetProperty(ref _IsPhotoTaken, value); }
        }
        /// <summary>
        /// Hidden while uploading and shown again after an image has been processed.
        /// </summary>
        private bool _mostrarBotonEnviar;
        public bool MostrarBotonEnviar
        {
            get { return _mostrarBotonEnviar; }
            set { SetProperty(ref _mostrarBotonEnviar, value); }
        }
        private string _descripcion;
        public string Descripcion
        {
            get { return _descripcion; }
            set { SetProperty(ref _descripcion, value); }
        }
        private double _total;
        public double Total
        {
            get { return _total; }
            set { SetProperty(ref _total, value); }
        }
        private string _nota;
        public string Nota
        {
            get { return _nota; }
            set { SetProperty(ref _nota, value); }
        }

        public ICommand ImagePreviewCommand { get; set; }
        public ICommand TakePhotoCommand { get; set; }
        public ICommand PickPhotoCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public IDialogService Dialog { get; set; }
        private INavigation Navigation;

        public EnviarComprobanteBasicoViewModel(INavigation navigation, DialogService dialogService)
        {
            Navigation = navigation;
            Dialog = dialogService;
            MostrarBotonEnviar = true;
            TakePhotoCommand = new Command(async () => { await TakePhoto(); });
            ImagePreviewCommand = new Command(() => { ImagePreview(); });
            PickPhotoCommand = new Command(async () => { await PickPhoto(); });
            SaveCommand = new Command(async () => { await EnviarImagen(); });
        }

        /// <summary>
        /// Checks run in order, and the first failure shows its message and stops. Examples: a
        /// Descripcion of "abc" has length 3 and is rejected, while "abcd" passes; a Total of 0 is
        /// rejected.
        /// </summary>
        public async Task EnviarImagen()
        {
            if (!IsPhotoTaken)
            {
                await Dialog.ShowMessage("Por favor tome o seleccione una foto de su comprobante", "Aviso");
                return;
            }
            if (String.IsNullOrEmpty(Descripcion))
            {
                await Dialog.ShowMessage("Por favor poner una descripción válida", "Aviso");
                return;
            }
            if (Descripcion.Length < 4)
            {
                await Dialog.ShowMessage("Por favor poner mínimo cuatro caracteres en la descripción", "Aviso");
                return;
            }
            if (Total <= 0)
            {
                await Dialog.ShowMessage("Por favor poner una cantidad valida", "Aviso");
                return;
            }
            // Hiding the button during the upload stops a second submit from starting while the
            // first is in flight.
            MostrarBotonEnviar = false;
            IsPhotoLoading = true;
            HttpHelper<string> service = new HttpHelper<string>();
            MemoryStream memStream = new MemoryStream(_resizedImage);
            string response = await service.PostServiceStreamFileAsync("ComprobantesAportaciones/ImagenComprobante", memStream, ".jpg", 0);
            // On OK, the response text is used as the stored image name for the receipt post.
            if (service.ResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                await EnviarComprobante(response);
            }
            else
            {
                // On upload failure the page still closes through CerrarVentanas, which also makes
                // the list page reload.
                await Dialog.ShowMessage("Problema al guardar el comprobante, favor de intentarlo más tarde", "Error");
                await CerrarVentanas();
            }
            IsPhotoLoading = false;
        }

        /// <summary>
        /// Posts a single-item list that marks the receipt as principal, with charge editing and
        /// creation off and TipoCargo, Anio and Mes set to 0.
        /// </summary>
        private async Task EnviarComprobante(string nombreImagen)
        {
            var service = new HttpHelper<List<PayContributionsModel>>();
            List<PayContributionsModel> PayBill = new List<PayContributionsModel>();
            PayBill.Add(new PayContributionsModel
            {
                Imagen = nombreImagen,
                Cantidad = Total,
                Descripcion = Descripcion,
                Nota = Nota,
                Principal = true,
                EditarCargo = false,
                CrearCargo = false,
                TipoCargo = 0,
                Anio = 0,
                Mes = 0,
            });
            string response = await service.PostServiceReturnJsonAsync("V2/comprobantes-aportaciones/", PayBill);
            // Success is judged only by whether the response text contains "Correcto"; an empty
            // response or any other text shows the error message. Every outcome then closes the
            // page.
            if (!string.IsNullOrEmpty(response))
            {
                if (response.Contains("Correcto"))
                {
                    await Dialog.ShowMessage("Comprobante enviado correctamente", "Exito");
                }
                else
                {
                    await Dialog.ShowMessage("Problema al guardar el comprobante, favor de intentarlo más tarde", "Error");
                }
            }
            else
            {
                await Dialog.ShowMessage("Problema al guardar el comprobante, favor de intentarlo más tarde", "Error");
            }

            await CerrarVentanas();
        }

        public async Task CerrarVentanas()
        {
            // Sent before the page is popped, with this type as the sender, which matches the list
            // view model's subscription for EnviarComprobanteBasicoViewModel.
            MessagingCenter.Send(this, "RecargarComprobantes", "Recargar");
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Opens the preview when an image path is set, and otherwise falls back to the picker;
        /// exceptions are discarded.
        /// </summary>
        private async void ImagePreview()
        {
            try
            {
                if (Imagen != null && Imagen != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(Imagen));
                }
                else
                {
                    await PickPhoto();
                }
            }
            catch (Exception)
            { }
        }

        public async Task PickPhoto()
        {
            try
            {
                // The media plugin is initialized before its capability flags are read.
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Dialog.ShowMessage("Problema al obtener la imagen", "Aviso");
                }
                MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());
                this._file = file;
                // A cancelled picker returns null, so Imagen and the loading flag stay unchanged.
                if (this._file == null)
                {
                    return;
                }
                // IsPhotoLoading stays true until CambiarTamanioImagen clears it.
                IsPhotoLoading = true;
                Imagen = this._file.Path;
            }
            catch (Exception)
            {
                await Dialog.ShowMessage("Problema al obtener la imagen", "Error");
            }
        }

        //tomar fotografia 
        public async Task TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Dialog.ShowMessage("Problema con la cámara", "Aviso");
                }
                // The camera always saves under the same name in the "temp" directory.
                var filename = "BillImage";
                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "temp",
                    Name = filename
                });
                this._file = file;
                if (this._file == null)
                {
                    return;
                }
                IsPhotoLoading = true;
                Imagen = this._file.Path;
            }
            catch (Exception)
            {
                await Dialog.ShowMessage("Problema con la cámara", "Error");
            }
        }
        /// <summary>
        /// Images wider than 700 are scaled to width 700 with the height scaled to keep the aspect
        /// ratio. Narrower images keep their original bytes. Either way IsPhotoTaken becomes true
        /// and the loading flag is cleared.
        /// </summary>
        public void CambiarTamanioImagen(float width, float height)
        {
            if (width > 700.0f)
            {
                IResizerImage resizer = DependencyService.Get<IResizerImage>();
                Stream stream = _file.GetStream();
                int newWidth = 700;
                // Example: a 1400 by 1050 image gives (1050 / 1400) * 700 = 525, so it is resized
                // to 700 by 525.
                float newHeight = (height / width) * newWidth;

                byte[] myBytes;
                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    myBytes = ms.ToArray();
                }

                // The resizer works on a byte array, so the file stream is first copied in full
                // into memory.
                _resizedImage = resizer.Resize(myBytes, newWidth, newHeight);
                IsPhotoTaken = true;
                Comprobante = new MemoryStream(_resizedImage);
                IsPhotoLoading = false;
            }
            else
            {
                // Two separate streams are opened from the file: one is copied into the upload
                // bytes and the other is kept for Comprobante, so reading one does not move the
                // other's position.
                Stream stream = _file.GetStream();
                Comprobante = _file.GetStream();
                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    _resizedImage = ms.ToArray();
                }

                IsPhotoTaken = true;
                IsPhotoLoading = false;
            }
            MostrarBotonEnviar = true;
        }
    }
}
