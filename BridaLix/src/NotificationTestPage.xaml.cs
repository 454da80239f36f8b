/*
 * Test page that builds its XAML-compiled layout and binds it to a view model holding a
 * DialogService.
 */
using BridaLix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationTestPage : ContentPage
    {
        public NotificationTestPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the XAML-created controls exist before receiving
            // this context.
            BindingContext = new NotificationTestPageViewModel(new DialogService());
        }

    }
}
