/*
 * Drives a page that builds one receipt out of several charge concepts and a single photo, then
 * uploads them. On construction it starts loading the rate list and subscribes to concepts sent
 * back from the concept page, appending each one to PayConceptList. The photo flow runs TakePhoto
 * or PickPhoto to set _file and ReciboFoto, then GetNewSizedImage to fill _resizedImage and raise
 * IsphotoTake. Save needs both a photo and at least one concept; it uploads the image first and
 * writes the returned path onto every concept before posting the whole list.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Input;
using FFImageLoading.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using BridaLix.DependencyServices;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BridaLix.Models;
using System.Threading.Tasks;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class NewBillPageConceptViewModel : ObservableObject
    {
        private string _reciboFoto;
        private MediaFile _file;
        private ObservableCollection<BillModel> _payConceptList;
        /// <summary>
        /// Rates returned by the "Tarifas" request; this stays null until LoadData succeeds, and
        /// AddConcept does nothing while it is null or empty.
        /// </summary>
        private List<RatesModel> _rates;
        private Stream _comprobante;
        /// <summary>
        /// Raised by TakePhoto or PickPhoto once a file is chosen, and lowered by GetNewSizedImage
        /// when the upload bytes are ready.
        /// </summary>
        private bool _isPhotoLoading;
        /// <summary>
        /// Bytes that Save uploads; they are filled only by GetNewSizedImage, either resized or
        /// copied unchanged from _file.
        /// </summary>
        private byte[] _resizedImage;
        /// <summary>
        /// Set only by GetNewSizedImage after _resizedImage is filled, so Save's photo check
        /// depends on that method having run.
        /// </summary>
        private bool _isPhotoTake;
        private string _folio;
        private bool _isLoading;
        /// <summary>
        /// Save sets this to false to hide the form while sending; the failure branches set it back
        /// to true.
        /// </summary>
        private bool _showItems;
        private string _upLoadMessage;
        private string _uploadColor;

        public string UpLoadMessage
        {
            get { return _upLoadMessage; }
            set { SetProperty(ref _upLoadMessage, value); }
        }

        public string UploadColor
        {
            get { return _uploadColor; }
            set { SetProperty(ref _uploadColor, value); }
        }

        public string ReciboFoto
        {
            get
            {
                return _reciboFoto;
            }
            set
            {
                SetProperty(ref _reciboFoto, value);
            }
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

        public bool ShowItems
        {
            get { return _showItems; }
            set { SetProperty(ref _showItems, value); }
        }

        public Stream Comprobante
        {
            get { return _comprobante; }
            set
            {
                SetProperty(ref _comprobante, value);
            }
        }

        public ObservableCollection<BillModel> PayConceptList
        {
            get { return _payConceptList; }
            set { SetProperty(ref _payConceptList, value); }
        }

        public ICommand AddConceptCommand { get; set; }

        public ICommand TakePhotoCommand { get; set; }

        public ICommand PickPhotoCommand { get; set; }

        public ICommand ImagePreviewCommand { get; set; }

        public ICommand SaveCommand { get; set; }

        public INavigation Navigation { get; set; }

        public IDialogService Dialog { get; set; }

        public NewBillPageConceptViewModel(INavigation navigation, IDialogService dialog)
        {
            Navigation = navigation;

            Dialog = dialog;

            PayConceptList = new ObservableCollection<BillModel>();

            ShowItems = true;
            IsLoading = false;

            SaveCommand = new Command(() => { Save(); });
            AddConceptCommand = new Command(() => { AddConcept(); });
            ImagePreviewCommand = new Command(() => { ImagePreview(); });
            TakePhotoCommand = new Command(async () => await TakePhoto());
            PickPhotoCommand = new Command(async () => await PickPhoto());

            // Concepts arrive from NewConceptPayPageViewModel.Save under the "AddBillConcept" key;
            // null payloads are dropped, so the list holds only real items.
            MessagingCenter.Subscribe<NewConceptPayPageViewModel, BillModel>(this, "AddBillConcept",
                (sender, arg) =>
                {
                    if (arg != null)
                    {
                        PayConceptList.Add(arg);
                    }
                });

            // LoadData is async void, so the constructor returns before the rates arrive and
            // _rates may still be null for a while.
            LoadData();
        }

        /// <summary>
        /// Validation runs first: without a photo or without a concept, Save shows a message and
        /// leaves the form visible. After that it hides the form, uploads the image, and only when
        /// that upload returns 200 does it post the concept list.
        /// </summary>
        public async void Save()
        {
            if (!IsphotoTake)
            {
                await Dialog.ShowMessage("Por favor tome o seleccione una foto de su comprobante", "Aviso");
                return;
            }

            if (PayConceptList.Count == 0)
            {
                await Dialog.ShowMessage("Por favor agrege un concepto", "Aviso");
                return;
            }

            ShowItems = false;
            IsLoading = true;
            UpLoadMessage = "Enviando...";

            // One helper serves both requests; after the image upload its ResponseMessage is
            // checked, and after the data post its StatusServer is checked.
            var service = new HttpHelper<List<BillModel>>();
            var memoryStream = new MemoryStream(_resizedImage);
            // The upload returns the stored image path; the same path is copied into every concept
            // below, so all concepts point at one photo.
            var rutaFoto = await service.PostServiceStreamFileAsync("comprobantePago/ImagenComprobante", memoryStream, ".jpg");

            if (service.ResponseMessage.StatusCode == HttpStatusCode.OK)
            {
                
                foreach (var item in PayConceptList)
                {
                    item.RutaFoto = rutaFoto;
                }

                // The observable collection is copied into a plain List that becomes the request
                // body.
                var lis = new List<BillModel>(PayConceptList);

                await service.PostServiceDataAsync("comprobantePago/CrearComprobantes", lis);

                if (service.StatusServer.StatusCode == HttpStatusCode.OK)
                {
                    UploadColor = "#6ec47f";
                    UpLoadMessage = "Comprobante enviado";

                    IsLoading = false;
                    // The callback returns false, so the timer fires once: the success message
                    // stays visible for two seconds before the page is popped.
                    Device.StartTimer(TimeSpan.FromSeconds(2), () =>
                    {
                        Navigation.PopAsync();
                        return false;
                    });
                }
                else if (service.StatusServer.StatusCode == 0)
                {
                    // A status code of 0 from the data post is reported as a connection problem,
                    // and the form is restored so the user can retry.
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    ShowItems = true;
                    IsLoading = false;
                }
                else
                {
                    await Dialog.ShowMessage("No fue posible guardar el comprobante por favor inténtelo más tarde",
                        "Aviso");
                    ShowItems = true;
                    IsLoading = false;
                }
            }
            else if (service.ResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
            {
                // On 401, Save itself is passed as the retry callback and ErrorToken as the
                // failure handler.
                App.Logout.CheckToken(Save, ErrorToken);
            }
            else if (service.ResponseMessage.StatusCode == 0)
            {
                await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                ShowItems = true;
                IsLoading = false;
            }
            else
            {
                await Dialog.ShowMessage("Error guardando comprobante por favor inténtelo más tarde", "Error");
                ShowItems = true;
                IsLoading = false;
            }
        }

        /// <summary>
        /// Fetches the rates that AddConcept needs. On 401 it retries through the token check with
        /// itself as the callback; on status 0 or any other failure it shows a message and pops
        /// this page, because no concept can be chosen without rates.
        /// </summary>
        public async void LoadData()
        {
            var service = new HttpHelper<List<RatesModel>>();

            _rates = await service.GetRestServiceDataAsync("Tarifas");

            if (service.StatusServer.StatusCode != HttpStatusCode.OK)
            {
                if (service.StatusServer.StatusCode == HttpStatusCode.Unauthorized)
                {
                    App.Logout.CheckToken(LoadData, ErrorToken);
                }
                else if (service.StatusServer.StatusCode == 0)
                {
                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    await Navigation.PopAsync();
                }
                else
                {
                    await Dialog.ShowMessage("Surgió un error inesperado, por favor inténtelo más tarde", "Error");
                    await Navigation.PopAsync();
                }
            }
        }

        /// <summary>
        /// Captures a photo into _file and puts its path in ReciboFoto. A cancelled capture sets
        /// _file to null and returns with ReciboFoto unchanged, and any exception shows a camera
        /// error instead of reaching the command.
        /// </summary>
        public async Task TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    await Dialog.ShowMessage("Problema con la cámara", "Aviso");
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
                await Dialog.ShowMessage("Problema con la cámara", "Error");
            }
        }

        /// <summary>
        /// Same flow as TakePhoto but picks from the gallery; a cancelled pick sets _file to null
        /// and keeps the previous ReciboFoto.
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

                var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions());

                _file = file;

                if (_file == null)
                    return;

                IsPhotoLoading = true;
                ReciboFoto = _file.Path;
            }
            catch
            {
                await Dialog.ShowMessage("Problema al obtener la imagen", "Error");
            }
        }

        /// <summary>
        /// Opens the concept page modally with the loaded rates; the chosen concept comes back
        /// through the "AddBillConcept" subscription made in the constructor.
        /// </summary>
        public async void AddConcept()
        {
            if (_rates != null && _rates.Count > 0)
            {
                await Navigation.PushModalAsync(new NewConceptPayPage(_rates));
            }
        }

        /// <summary>
        /// Opens a preview when a photo path exists and otherwise falls back to the picker;
        /// exceptions from either branch are discarded.
        /// </summary>
        async void ImagePreview()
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
        /// Prepares the upload bytes from _file, so it must run after TakePhoto or PickPhoto has
        /// set _file; width and height are used as the source image's size. Images wider than 700
        /// are scaled to a width of 700 that keeps the aspect ratio, and narrower ones are copied
        /// as they are. Both branches set Comprobante, raise IsphotoTake and clear IsPhotoLoading.
        /// </summary>
        public void GetNewSizedImage(float width, float height)
        {
            if (width > 700)
            {
                var imageResizer = DependencyService.Get<IResizerImage>(DependencyFetchTarget.GlobalInstance);

                var stream = _file.GetStream();

                int wImg = 700;
                // The height keeps the ratio: for a 1400 x 1050 image this gives (1050 / 1400) *
                // 700 = 525.
                float hImg = ((height / width) * wImg);

                byte[] bytes;
                using (var memoryStream = new MemoryStream())
                {
                    // The resizer takes a byte array, so the file stream is first buffered into
                    // memory.
                    stream.CopyTo(memoryStream);
                    bytes = memoryStream.ToArray();
                }

                _resizedImage = imageResizer.Resize(bytes, wImg, hImg);
                IsphotoTake = true;

                // Comprobante gets its own stream over the resized bytes, separate from the one
                // Save builds later.
                Comprobante = new MemoryStream(_resizedImage);

                IsPhotoLoading = false;
            }
            else
            {
                var streamImage = _file.GetStream();

                // Two streams are opened from the file: the first is copied into _resizedImage
                // below, and this second one goes to Comprobante.
                Comprobante = _file.GetStream();

                using (var memoryStream = new MemoryStream())
                {
                    streamImage.CopyTo(memoryStream);

                    _resizedImage = memoryStream.ToArray();
                }

                IsphotoTake = true;
                IsPhotoLoading = false;
            }
        }

        /// <summary>
        /// Failure callback for the token check: state 1 shows the connection message, state 2
        /// shows the save error, and any other value shows nothing.
        /// </summary>
        public async void ErrorToken(int state)
        {
            switch (state)
            {
                case 1:

                    await Dialog.ShowMessage("Por favor compruebe su conexión a Internet", "Aviso");
                    break;

                case 2:

                    await Dialog.ShowMessage("Error guardando comprobante por favor inténtelo más tarde", "Error");
                    break;
            }
        }
    }
}
