/*
 * Wraps a page in a NavigationPage with white bar text.
 */
using Xamarin.Forms;

namespace BridaLix
{
    public static class NavigationPageHelper
    {
        public static NavigationPage Create(Page page)
        {
            return new NavigationPage(page) { BarTextColor = Color.White };
        }
    }
}
