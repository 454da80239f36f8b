/*
 * Collects a photo of a payment receipt and submits it for a list of contributions. The
 * constructor stores the contributions and sums their amounts into Total. The camera or gallery
 * commands set _file and Imagen, and CambiarTamanioImagen then turns the file into the byte array
 * _resizedImage and enables sending. SaveCommand uploads those bytes first and, only on a 200
 * response, posts the contributions stamped with the returned image name and Nota. Both response
 * branches finish in CerrarVentanas, which notifies other pages and pops this one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using BridaLix.DependencyServices;
using BridaLix.Helpers.Enums;
using BridaLix.Models;
using BridaLix.Services;
using BridaLix.Views;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix.ViewModels.ComprobantesAportaciones
{
    public class EnviarComprobanteViewModel : ObservableObject
    {
        /// <summary>
        /// The last file returned by the camera or gallery; CambiarTamanioImagen reads it, so it
        /// must be non-null before that call.
        /// </summary>
        MediaFile _file;
        Stream _comprobante;
        List<PayContributionsModel> _datosComprobante;
        bool _IsPhotoTaken;
        /// <summary>
        /// The exact bytes uploaded by EnviarImagen: either the resized image or an unmodified copy
        /// of the file.
        /// </summary>
        byte[] _resizedImage;
        bool _isPhotoLoading;
        string _imagen;
        bool _mostrarBotonEnviar;
        string _nota;
        INavigation Navigation;
        double _total;

        bool isLoading;
        public bool IsLoading
        {
            get { return isLoading; }
            set { SetProperty(ref isLoading, value); }
        }
        public double Total
        {
            get
            {
                return _total;
            }
            set
            {
                SetProperty(ref _total, value);
            }
        }

        public bool IsPhotoTaken
        {
            get
            {
                return _IsPhotoTaken;
            }
            set
            {
                SetProperty(ref _IsPhotoTaken, value);
            }
        }
        public bool IsPhotoLoading
        {
            get
            {
                return _isPhotoLoading;
            }
            set
            {
                SetProperty(ref _isPhotoLoading, value);
            }
        }
        public string Imagen
        {
            get
            {
                return _imagen;
            }
            set
            {
                SetProperty(ref _imagen, value);
            }
        }
        public bool MostrarBotonEnviar
        {
            get
            {
                return _mostrarBotonEnviar;
            }
            set
            {
                SetProperty(ref _mostrarBotonEnviar, value);
            }
        }

        public string Nota
        {
            get
            {
                return _nota;
            }
            set
            {
                SetProperty(ref _nota, value);
            }
        }
        public List<ComprobanteAportacionSeleccionModel> ComprobanteAportacions { get; set; }
        public List<PayContributionsModel> DatosComprobante
        {
            get
            {
                return _datosComprobante;
            }
            set
            {
                SetProperty(ref _datosComprobante, value);
            }
        }
        public Stream Comprobante
        {
            get
            {
                return _comprobante;
            }
            set
            {
                SetProperty(ref _comprobante, value);
            }
        }

        #region cosito a mandar

        public IDialogService Dialog { get; set; }
        #endregion
        #region comandos
        public ICommand TakePhotoCommand { get; set; }
        public ICommand PickPhotoCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand ImagePreviewCommand { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// comprobanteBase must not be null, because SetUpTotal iterates it immediately; the list
        /// is kept by reference, and EnviarComprobante later changes its items.
        /// </summary>
        public EnviarComprobanteViewModel(INavigation navigation, List<PayContributionsModel> comprobanteBase, DialogService dialogService, bool discount) : base(false)
        {
            Dialog = dialogService;
            Navigation = navigation;
            DatosComprobante = comprobanteBase;
            MostrarBotonEnviar = false;

            TakePhotoCommand = new Command(async () => { await TakePhoto(); });
            PickPhotoCommand = new Command(async () => { await PickPhoto(); });
            SaveCommand = new Command(async () => { await EnviarImagen(); });
            ImagePreviewCommand = new Command(() => { ImagePreview(); });

            if (discount)
            {
                // Not awaited, so the constructor carries on to SetUpTotal while the notice is
                // shown.
                Dialog.ShowMessage("Se aplico un descuento al pago de tu anualidad", "Aviso");
            }
            SetUpTotal();

            


        }

        #endregion

        /// <summary>
        /// Sums Cantidad over DatosComprobante, so amounts of 500 and 250.5 give a Total of 750.5,
        /// and resets ComprobanteAportacions to an empty list.
        /// </summary>
        public void SetUpTotal()
        {
            double total = 0;
            ComprobanteAportacions = new List<ComprobanteAportacionSeleccionModel>();

            foreach (var comprobante in DatosComprobante)
            {
                total += comprobante.Cantidad;
            }

            Total = total;
        }

        #region Guardar imagen 
        public async Task EnviarImagen()
        {
            // IsPhotoTaken is set only by CambiarTamanioImagen, so taking or picking a photo alone
            // does not pass this check.
            if (!IsPhotoTaken)
            {
                await Dialog.ShowMessage("Por favor tome o seleccione una foto de su comprobante", "Aviso");
                return;
            }
            // Hides the send button during the upload; it is not shown again here because both
            // response branches below end by closing the page.
            MostrarBotonEnviar = false;
            IsLoading = true;

            var service = new HttpHelper<string>();

            // The upload uses _resizedImage, not the Comprobante stream, and always sends it with
            // a .jpg extension.
            var stream = new MemoryStream(_resizedImage);
            var nombreImagen = await service.PostServiceStreamFileAsync("V2/comprobantes-aportaciones/image", stream, ".jpg");

            // The returned string is used as the image's server name only when the status is OK;
            // any other status shows an error and closes the page.
            if (service.ResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                await EnviarComprobante(nombreImagen);
            }
            else
            {
                await Dialog.ShowMessage("Problema al guardar la imagen del comprobante, favor de intentarlo más tarde", "Error");
                await CerrarVentanas();
            }

            IsLoading = false;

        }


        async Task EnviarComprobante(string nombreImagen)
        {

            var service = new HttpHelper<List<PayContributionsModel>>();

            foreach (var comprobante in this.DatosComprobante)
            {
                // Every contribution gets the same image name and note before the whole list is
                // posted in one request.
                comprobante.Imagen = nombreImagen;
                comprobante.Nota = Nota;
            }
            var respuesta = await service.PostServiceReturnJsonAsync("V2/comprobantes-aportaciones/", DatosComprobante);

            if(!string.IsNullOrEmpty(respuesta))
            {
                // Success depends on the response text containing "Correcto"; a non-empty response
                // without it is reported as an error.
                if(respuesta.Contains("Correcto"))
                    await Dialog.ShowMessage("Comprobante enviado correctamente", "Exito", DialogType.Sueccess);
                else
                    await Dialog.ShowMessage("Problema al guardar el comprobante, favor de intentarlo más tarde", "Error", DialogType.Error);

            }
            else
            {
                await Dialog.ShowMessage("Problema al guardar el comprobante, favor de intentarlo más tarde", "Error", DialogType.Error);
            }

            await CerrarVentanas();
        }

        #endregion

        #region IMAGENES

        /// <summary>
        /// Images wider than 700 are scaled to a width of 700 with the same aspect ratio; for
        /// example, 1400 by 1050 gives a factor of 0.75 and a new height of 525. A width of 700 or
        /// less is copied unchanged.
        /// </summary>
        public void CambiarTamanioImagen(float width, float height)
        {
            if (width > 700)
            {
                // The resizer comes from DependencyService, so an IResizerImage implementation
                // must be registered on the running platform.
                var helper = DependencyService.Get<IResizerImage>();
                var stream = _file.GetStream();

                int newWidth = 700;

                float factor = ((float)height) / ((float)width);

                float newHeight = factor * newWidth;

                byte[] buffer;
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    buffer = memoryStream.ToArray();
                }

                _resizedImage = helper.Resize(buffer, newWidth, newHeight);

                IsPhotoTaken = true;
                Comprobante = new MemoryStream(_resizedImage);
                IsPhotoLoading = false;
            }
            else
            {
                var stream = _file.GetStream();

                // Comprobante gets a second GetStream result rather than stream, which the CopyTo
                // below reads to its end.
                Comprobante = _file.GetStream();
                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    _resizedImage = memoryStream.ToArray();
                }

                IsPhotoTaken = true;
                IsPhotoLoading = false;
            }

            // Both branches end here with the photo marked as taken, so the send button is shown.
            MostrarBotonEnviar = true;
        }

        private async void ImagePreview()
        {
            try
            {
                // With an image chosen, the preview opens as a modal PreviewPage; without one, the
                // tap starts the gallery picker instead.
                if (Imagen != null && Imagen != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(Imagen));
                }
                else
                {
                    await PickPhoto();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// seleccionar imagen/foto/picture de los archivos del celular
        /// </summary>
        public async Task PickPhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await Dialog.ShowMessage("Problema al obtener la imagen", "Aviso");
                }

                // A null result means nothing was picked; _file is still overwritten with it,
                // while Imagen and IsPhotoTaken keep their earlier values.
                MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());

                _file = file;
                if (_file == null)
                {
                    return;
                }
                else
                {
                    // IsPhotoLoading stays true until CambiarTamanioImagen clears it.
                    IsPhotoLoading = true;
                    Imagen = _file.Path;
                }
            }
            catch
            {
                await Dialog.ShowMessage("Problema al obtener la imagen", "Error");
            }
        }

        public async Task TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Dialog.ShowMessage("Problema con la cámara", "Aviso");
                }

                var name = "BillImage";
                
                // Saved under the fixed name BillImage in a temp directory.
                var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {
                    Directory = "temp",
                    Name = name
                });
                _file = file;

                if (_file == null)
                {
                    return;
                }
                else
                {
                    IsPhotoLoading = true;
                    Imagen = _file.Path;
                }



            }
            catch (FeatureNotSupportedException fnsEx)
            {
                // Feature is not supported on the device

            }
            catch (PermissionException pEx)
            {
                // Permission failures get their own message; an unsupported feature is caught
                // above without a message, and any other error shows the generic camera message.
                await Dialog.ShowMessage("Problema con los permisos", "Error");
                
            }
            catch (Exception ex)
            {
                await Dialog.ShowMessage("Problema con la cámara", "Error");

            }
        }

        private async Task LoadPhotoAsync(FileResult photo)
        {
            // canceled
            if (photo == null)
            {
                // A null FileResult clears Imagen and copies nothing.
                Imagen = null;
                return;
            }
            // save the file into local storage
            var newFile = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
            // The chosen file is copied into the app cache under its original file name, and
            // Imagen then points at that copy rather than the source.
            using (var stream = await photo.OpenReadAsync())
            {
                using (var newStream = File.OpenWrite(newFile))
                {
                    await stream.CopyToAsync(newStream);

                }

            }

            Imagen = newFile;
        }

        #endregion
        public async Task CerrarVentanas()
        {
            // Both messages are sent with this view model as sender before the page is popped, and
            // MessagingCenter runs subscribers during Send, so their handlers run while this page
            // is still on the stack.
            MessagingCenter.Send(this, "CerrarVentanaComprobantes", "Cerrar");
            MessagingCenter.Send(this, "RecargarComprobantes", "Recargar");
            await Navigation.PopAsync();
        }


    }
}
