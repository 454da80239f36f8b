/*
 * Takes or picks a photo with Plugin.Media, keeps the MediaFile in _file and exposes its path
 * through RutaFoto. ResizeImage then reads that file's bytes and passes them to the platform
 * IResizerImage service, scaled to a width of 700. PickPhoto chooses its options by platform and
 * OS or model version. A photo has to be taken or picked first, since ResizeImage does nothing
 * while _file is null.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BridaLix.DependencyServices;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix
{
    public class ImageResizeTestViewModel : ObservableObject
    {
        /// <summary>
        /// Shared by the capture and pick paths and ResizeImage; it is null after a cancel or when
        /// nothing has been chosen yet.
        /// </summary>
        MediaFile _file;

        public Command TakePhotoCommand { set; get; }
        public Command PickPhotoCommand { set; get; }

        string _rutaFoto;
        public string RutaFoto
        {
            get { return _rutaFoto; }
            set { SetProperty(ref _rutaFoto, value); }
        }

        public ImageResizeTestViewModel() : base(false)
        {
            TakePhotoCommand = new Command(async () => await TakePhoto());
            PickPhotoCommand = new Command(async () => await PickPhoto());
        }


        /// <summary>
        /// The plugin is initialised before use, and the photo is saved as "BillImage" in the
        /// "temp" folder. A cancelled capture sets _file to null but returns before RutaFoto
        /// changes, so the old path stays shown.
        /// </summary>
        public async Task TakePhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();
                string name = $"BillImage";
                string model = DeviceInfo.Model;
                string manufacturer = DeviceInfo.Manufacturer;
                string version = DeviceInfo.VersionString;
                // A short or non-numeric model name leaves the model number at 0 and the capture
                // goes on.
                double.TryParse(model.Length > 6 ? model.Substring(6).Replace(",", ".") : string.Empty, out var modelnumber);

                var file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions()
                {
                    Directory = "temp",
                    Name = name,
                });

                _file = file;
                if (_file == null)
                    return;

                RutaFoto = _file.Path;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Any exception, including a failed parse below, is swallowed and leaves RutaFoto
        /// unchanged.
        /// </summary>
        public async Task PickPhoto()
        {
            try
            {
                await CrossMedia.Current.Initialize();
                string model = DeviceInfo.Model;
                string manufacturer = DeviceInfo.Manufacturer;
                string version = DeviceInfo.VersionString;
                MediaFile file;

                if (Device.RuntimePlatform == "iOS")
                {
                    // Reads the model text after its first six characters, with the comma turned
                    // into a dot, so a trailing "10,3" becomes 10.3. A model of six characters or
                    // fewer throws here and nothing is picked.
                    var modelnumber = double.Parse(model.Substring(6).Replace(",", "."));

                    // 10.3 takes the medium-size, quality-80 options, while exactly 8.2 is not
                    // greater and gets the default options.
                    if (modelnumber > 8.2)
                    {
                        file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions()
                        {
                            PhotoSize = PhotoSize.Medium,
                            CompressionQuality = 80

                        });

                        _file = file;
                    }
                    else
                    {
                        file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions()
                        {

                        });

                        _file = file;
                    }
                }
                else
                {
                    // The major version before the first dot is read, so "10" reads as 10.
                    var androidVersion = double.Parse(version.Split('.')[0]);

                    // Any platform other than iOS takes this branch; 7 and above asks for a medium
                    // size, and older versions use the defaults.
                    if (androidVersion >= 7)
                    {
                        file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions()
                        {
                            PhotoSize = PhotoSize.Medium,
                        });

                        _file = file;
                    }
                    else
                    {
                        file = await CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions()
                        {

                        });

                        _file = file;
                    }
                }

                if (_file == null)
                    return;

                RutaFoto = _file.Path;
            }
            catch
            { }
        }

        /// <summary>
        /// Keeps the aspect ratio with integer division. A width of 1400 and height of 1000 give
        /// 1000 × 700 / 1400 = 500, and a width of 0 throws.
        /// </summary>
        public void ResizeImage(int width, int height)
        {
            if (_file != null)
            {
                var imageResizer = DependencyService.Get<IResizerImage>();
                Stream stream = _file.GetStream();
                int resizeWidth = 700;
                int resizeHeight = (height * resizeWidth) / width;

                byte[] data;

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // The whole image is copied into memory, because the resizer takes a byte
                    // array.
                    stream.CopyTo(memoryStream);
                    data = memoryStream.ToArray();
                }

                imageResizer.Resize(data, resizeWidth, resizeHeight);
            }
        }
    }
}
