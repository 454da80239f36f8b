/*
 * Loads the page's compiled XAML, then binds it to a view model built from the given id, this
 * page's Navigation and a new DialogService.
 */
using FFImageLoading.Forms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BridaLix.Services;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsItemPanicPage : ContentPage
    {
        public NotificationsItemPanicPage(long id)
        {
            InitializeComponent();


            var dialogService = new DialogService();

            // Set after InitializeComponent, so the controls created from the XAML bind against
            // this view model.
            BindingContext = new NotificationsItemPanicPageViewModel(id, Navigation, dialogService);
        }
    }
}
