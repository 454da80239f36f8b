using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// The app's web view; the phone's renderer gives it the app's user agent.
    /// </summary>
    public class WebviewSetUARender : WebView
    {
    }
}
