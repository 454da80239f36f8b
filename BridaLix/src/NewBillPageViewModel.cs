/*
 * Drives a page for a single receipt that holds a description, an amount, an optional note and a
 * photo, all sent as one bill. The photo flow mirrors the concept page: TakePhoto or PickPhoto
 * sets _file and ReciboFoto, then GetNewSizedImage fills resizedImage and raises IsphotoTake. Save
 * checks the photo, the required fields and the amount format in that order, uploads the image,
 * stores the returned path on _bill and then posts the bill. UpLoadMessage, UploadColor and
 * UploadProgreso report the outcome while ShowItems hides the form during the send.
 */
using System;
using System.IO;
using System.Net;
using Plugin.Media;
using Plugin.Media.Abstractions;
using BridaLix.Models;
using BridaLix.DependencyServices;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class NewBillPageViewModel : ObservableObject
    {
        private MediaFile _file;
        /// <summary>
        /// The one bill this page builds; Save fills it again each time it runs, so a retry after
        /// 401 reuses the same object.
        /// </summary>
        private BillModel _bill;
        private string _reciboFoto;
        private bool _enabled;
        private string _descripcion;
        private string _cantidad;
        private string _nota;
        private bool _isPhotoTake;
        private bool _isLoading;
        private string _uploadColor;
        /// <summary>
        /// Starts at 0 and is set to 1 only when the bill has been saved.
        /// </summary>
        private double _uploadProgreso;
        private bool _showItems;
        private string _upLoadMessage;

        /// <summary>
        /// Upload bytes produced by GetNewSizedImage; Save wraps them in a stream, which is why it
        /// checks IsphotoTake first.
        /// </summary>
        private byte[] resizedImage;
        private Stream _comprobante;

        private bool isphotoTake;
        private bool _isPhotoLoading;

        public string UpLoadMessage
        {
            get { return _upLoadMessage; }
            set { SetProperty(ref _upLoadMessage, value); }
        }

        public string UploadColor
        {
            get { return _uploadColor; }
            set
            {
                SetProperty(ref _uploadColor, value);
            }
        }

        public double UploadProgreso
        {
            get { return _uploadProgreso; }
            set { SetProperty(ref _uploadProgreso, value); }
        }

        public bool ShowItems
        {
            get { return _showItems; }
            set { SetProperty(ref _showItems, value); }
        }

        public bool IsphotoTake
        {
            get { return _isPhotoTake; }
            set { SetProperty(ref _isPhotoTake, value); }
        }

        public bool IsPhotoLoading
        {
            get { return _isPhotoLoading; }
            set { SetProperty(ref _isPhotoLoading, value); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set { SetProperty(ref _isLoading, value); }
        }

        public string Descripcion
        {
            get
            {
                return _descripcion;
            }
            set
            {
                SetProperty(ref _descripcion, value);
            }
        }

        public string Cantidad
        {
            get
            {
                return _cantidad;
            }
            set
            {
                SetProperty(ref _cantidad, value);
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
        
        public string ReciboFoto
        {
            get { return _reciboFoto; }
            set {
                SetProperty(ref _reciboFoto, value);
            }
        }

        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                SetProperty(ref _enabled, value);
            }
        }

        public Stream Comprobante
        {
            get { return _comprobante; }
            set {
                SetProperty(ref _comprobante, value);
            }
        }
        
        public Command TakePhotoCommand { get; set; }

        public Command PickPhotoCommand { get; set; }

        public Command ImageComprobanteCommand { get; set; }

        public Command SaveCommand { get; set; }

        public IDialogService _DialogService { get; set; }

        public INavigation Navigation { get; set; }

        public NewBillPageViewModel(INavigation navigation, IDialogService dialogService, BillModel billModel = null)
        {
            _DialogService = dialogService;

            Navigation = navigation;

            _bill = new BillModel();
            Enabled = true;
            IsLoading = false;

            ShowItems = true;
            // Neutral grey until a successful save turns the status colour green.
            UploadColor = "#454545";
            UploadProgreso = 0;
            
            // Comprobante starts as an empty stream until GetNewSizedImage replaces it.
            Comprobante = new MemoryStream();

            SaveCommand = new Command(() => { Save(); });
            TakePhotoCommand = new Command(async () => await TakePhoto());
            PickPhotoCommand = new Command(async () => await PickPhoto());
            ImageComprobanteCommand = new Command(() => { ImagePreview(); });
        }

        /// <summary>
        /// IsLoading is raised before validation, and each failed check shows its message and
        /// lowers it again. The order matters: CheckQuantityFormat reads Cantidad, so the null and
        /// empty check must come first, and double.Parse below is reached only after
        /// CheckQuantityFormat has accepted the text.
        /// </summary>
        public async void Save()
        {
            var service = new HttpHelper<BillModel>();
            IsLoading = true;
            
            if (!IsphotoTake)
            {
                await _DialogService.ShowMessage("Por favor tome o seleccione una foto de su comprobante", "Aviso");
                IsLoading = false;
                return;
            }

            if (Descripcion == null || Descripcion == "" || Cantidad == null || Cantidad == "")
            {
                await _DialogService.ShowMessage("Por favor llene los campos de descripción y cantidad", "Aviso");
                IsLoading = false;
                return;
            }

            if (!CheckQuantityFormat())
            {
                await _DialogService.ShowMessage(
                    "La cantidad tiene un formato incorrecto, por favor introduzca solo números", "Aviso");
                IsLoading = false;
                return;
            }

            if (_file != null)
            {
                // Keeps the text after the last '/': "/data/temp/BillImage.jpg" gives
                // "BillImage.jpg", and with no '/' LastIndexOf returns -1, so the whole path is
                // kept.
                var i = _file.Path.LastIndexOf("/", StringComparison.Ordinal);
                string fileName = _file.Path.Substring(i + 1);
                _bill.RutaFoto = fileName;
            }

            ShowItems = false;
            UpLoadMessage = "Enviando...";

            _bill.Descripcion = Descripcion;
            _bill.Cantidad = double.Parse(Cantidad);
            _bill.Nota = Nota;
            // The date is the device's local time at the moment of sending.
            _bill.Fecha = DateTime.Now;

            var memoryStream = new MemoryStream(resizedImage);

            // The path returned by the upload replaces RutaFoto, including any file name set
            // above.
            _bill.RutaFoto = await service.PostServiceStreamFileAsync("comprobantePago/ImagenComprobante", memoryStream, ".jpg");
            
            if (service.ResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                // The bill is posted only after the image upload has returned 200, so it always
                // carries the uploaded path.
                await service.PostServiceDataAsync("comprobantePago/Crear", _bill);

                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    UploadColor = "#6ec47f";
                    UpLoadMessage = "Comprobante enviado";
                    UploadProgreso = 1;
                    IsLoading = false;
                    // Returning false makes the timer fire once, so the page pops two seconds
                    // after the success message appears.
                    Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                    {
                        Navigation.PopAsync();
                        return false;
                    });
                }
                else if (service.StatusServer.StatusCode == 0)
                {
                    await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    ShowItems = true;
                }
                else
                {
                    await _DialogService.ShowMessage("No fue posible guardar el comprobante por favor inténtelo más tarde",
                        "Aviso");
                    ShowItems = true;
                }
            }
            else if (service.ResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                // On 401, Save is passed as the retry callback and ErrorToken as the failure
                // handler.
                App.Logout.CheckToken(Save, ErrorToken);
                return;
            }
            else if (service.ResponseMessage.StatusCode == 0)
            {
                await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                ShowItems = true;
            }
            else
            {
                await _DialogService.ShowMessage("Error guardando comprobante por favor inténtelo más tarde", "Error");
                ShowItems = true;
            }
            // This runs on every branch except the 401 retry path, where the retry or ErrorToken
            // clears the spinner.
            IsLoading = false;
        }

        /// <summary>
        /// Accepts Cantidad only if double.TryParse succeeds, it has at most one '.', and it has no
        /// ','. "12.50" passes; "1,000" is refused because of its comma even where it parses; "abc"
        /// fails TryParse and is refused first. It reads Cantidad directly, so callers must rule
        /// out null beforehand.
        /// </summary>
        private bool CheckQuantityFormat()
        {
            var formatCorrect = true;

            double test = 0;

            // Splitting on '.' gives three or more parts when there are two or more dots; for
            // example "1.2.3" gives three parts.
            string[] validFormatCheck = Cantidad.Split('.');

            if (!Double.TryParse(Cantidad, out test))
            {
                formatCorrect = false;
            }
            else if (validFormatCheck.Length > 2)
            {
                formatCorrect = false;
            }
            else if (Cantidad.IndexOf(",") > -1)
            {
                formatCorrect = false;
            }

            return formatCorrect;
        }

        /// <summary>
        /// Restores the form and clears the busy state before showing any message, so any state
        /// value, including those with no message, leaves the page editable again.
        /// </summary>
        public async void ErrorToken(int state)
        {
            ShowItems = true;
            IsLoading = false;

            switch (state)
            {
                case 1:

                    await _DialogService.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    break;

                case 2:

                    await _DialogService.ShowMessage("Error guardando comprobante por favor inténtelo más tarde", "Error");
                    break;
            }
        }

        /// <summary>
        /// Captures a photo into _file and puts its path in ReciboFoto. A cancelled capture sets
        /// _file to null and keeps the previous ReciboFoto, and any exception becomes a camera
        /// error dialog.
        /// </summary>
        public async System.Threading.Tasks.Task TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await _DialogService.ShowMessage("Problema con la cámara", "Aviso");
                }

                MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                {
                    Directory = "temp",
                    Name = "BillImage"
                });

                _file = file;

                if (_file == null)
                    return;

                IsPhotoLoading = true;
                ReciboFoto = _file.Path;
            }
            catch
            {
                await _DialogService.ShowMessage("Problema con la cámara","Error");
            }
        }

        /// <summary>
        /// Gallery version of TakePhoto with the same handling of cancellation and exceptions.
        /// </summary>
        public async System.Threading.Tasks.Task PickPhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    await _DialogService.ShowMessage("Problema al obtener la imagen","Aviso");
                }

                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());

                _file = file;

                if (_file == null)
                    return;

                IsPhotoLoading = true;
                ReciboFoto = _file.Path;
            }
            catch
            {
                await _DialogService.ShowMessage("Problema al obtener la imagen","Error");
            }
        }

        /// <summary>
        /// Shows the preview when a photo path exists and otherwise opens the picker; exceptions
        /// from either branch are discarded.
        /// </summary>
        private async void ImagePreview()
        {
            try
            {
                if (ReciboFoto != null && ReciboFoto != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(ReciboFoto));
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
        /// Builds resizedImage and Comprobante from _file, so it must follow a successful TakePhoto
        /// or PickPhoto. Images wider than 700 are scaled to width 700 with the same aspect ratio,
        /// and narrower ones are copied unchanged.
        /// </summary>
        public void GetNewSizedImage(float width, float height)
        {
            if (width > 700)
            {
                var imageResizer = DependencyService.Get<IResizerImage>(DependencyFetchTarget.GlobalInstance);

                var stream = _file.GetStream();

                int wImg = 700;
                // For a 2000 x 1000 image the new height is (1000 / 2000) * 700 = 350.
                float hImg = ((height / width) * wImg);
                
                byte[] bytes;
                using (var memoryStream = new MemoryStream())
                {
                    // The resizer works on bytes, so the whole file is buffered first.
                    stream.CopyTo(memoryStream);
                    bytes = memoryStream.ToArray();
                }

                resizedImage = imageResizer.Resize(bytes, wImg, hImg);
                IsphotoTake = true;

                Comprobante = new MemoryStream(resizedImage);

                IsPhotoLoading = false;
            }
            else
            {
                var streamImage = _file.GetStream();

                // A second stream is opened for Comprobante because the first one is consumed by
                // the copy below.
                Comprobante = _file.GetStream();
                
                using (var memoryStream = new MemoryStream())
                {
                    streamImage.CopyTo(memoryStream);

                    resizedImage = memoryStream.ToArray();
                }

                IsphotoTake = true;
                IsPhotoLoading = false;
            }
        }
    }
}
