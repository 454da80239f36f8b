// Stand-in for the phone's camera pointed at a code: a picture shown to the scanner page on screen.
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace PhoneHost
{
    public sealed partial class Phone
    {
        /// <summary>The scanner page on screen, if the app shows one.</summary>
        private ZXingScannerPage ScannerOnScreen()
        {
            return Ui.Invoke(() => ShownPages().LastOrDefault() as ZXingScannerPage);
        }

        /// <summary>Shows the picture to the scanner on screen; returns the decoded text (null when no code was read).</summary>
        public string Scan(string picturePath)
        {
            Settle();
            var scanner = ScannerOnScreen() ?? throw new InvalidOperationException("No scanner on screen.");
            var result = scanner.Scan(Path.GetFullPath(picturePath));
            Settle();
            return result?.Text;
        }
    }
}
