/*
 * Builds the page from its XAML, then binds it to a view model that holds its own new dialog
 * service.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BridaLix.Services;

namespace BridaLix
{
    public partial class TrashNotifyPage : ContentPage
    {
        public TrashNotifyPage()
        {
            InitializeComponent();
            DialogService dialogService = new DialogService();
            BindingContext = new TrashNotifyPageViewModel(dialogService);
        }
    }
}
