// Stand-in for the phone's popup layer: the popups pushed through Rg.Plugins.Popup's PopupNavigation, on top of the pages.
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PhoneHost
{
    public sealed partial class Phone
    {
        private static IReadOnlyList<Page> Popups()
        {
            return PopupNavigation.Instance.PopupStack.Cast<Page>().ToList();
        }

        private static void PopPopup()
        {
            PopupNavigation.Instance.PopAsync();
        }
    }
}
