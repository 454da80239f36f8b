// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerPage: a scanner page that decodes the pictures its camera is shown.
using System;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        public event ScanResultDelegate OnScanResult;

        public ZXingScannerPage()
        {
            IsAnalyzing = true;
        }

        public bool IsScanning { get; set; }

        public bool IsAnalyzing { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            IsScanning = false;
            base.OnDisappearing();
        }

        // Hook for the phone stand-in: the picture at picturePath is what the camera sees.
        // It is decoded with ZXing.Net; a found code is passed to OnScanResult on a worker
        // thread, as the camera's scanner does, and Scan returns once the handlers have run.
        // Returns the decoded result, or null when the picture holds no readable code.
        public Result Scan(string picturePath)
        {
            Result result;
            using (var decoded = SKBitmap.Decode(picturePath))
            {
                if (decoded == null)
                    throw new ArgumentException("Not a readable picture: " + picturePath, nameof(picturePath));
                using (var bitmap = decoded.ColorType == SKColorType.Bgra8888 ? decoded.Copy() : decoded.Copy(SKColorType.Bgra8888))
                {
                    var pixels = new byte[bitmap.Width * bitmap.Height * 4];
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(
                            bitmap.GetPixels() + y * bitmap.RowBytes, pixels, y * bitmap.Width * 4, bitmap.Width * 4);
                    }
                    var source = new RGBLuminanceSource(pixels, bitmap.Width, bitmap.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
                    var reader = new BarcodeReaderGeneric();
                    reader.Options.TryHarder = true;
                    result = reader.Decode(source);
                }
            }
            if (result != null && IsAnalyzing)
            {
                var handlers = OnScanResult;
                if (handlers != null)
                    Task.Run(() => handlers(result)).Wait();
            }
            return result;
        }
    }
}
