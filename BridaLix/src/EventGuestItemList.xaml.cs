/*
 * Code-behind for a XAML view whose constructor loads its build-time-compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventGuestItemList : ContentView
    {
        public EventGuestItemList()
        {
            InitializeComponent();
        }
    }
}
