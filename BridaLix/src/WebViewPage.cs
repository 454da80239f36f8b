using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// Base of the pages that show a web view (the messages chat).
    /// </summary>
    public class WebViewPage : ContentPage
    {
    }
}
