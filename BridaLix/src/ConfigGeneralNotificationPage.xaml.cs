/*
 * Builds a compiled Xamarin.Forms page and binds it to a new notification settings view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigGeneralNotificationPage : ContentPage
    {
        public ConfigGeneralNotificationPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model and dialog service.
            BindingContext = new ConfigGeneralNotificationViewModel(new Services.DialogService());
        }
    }
}
