/*
 * Displays a given post by building the XAML page and binding it to a view model that receives the
 * post and this page's navigation.
 */
using BridaLix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationItemPanicGuardPage : ContentPage
    {
        public NotificationItemPanicGuardPage(Post post)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the XAML-declared elements already exist when the
            // binding context is assigned.
            BindingContext = new NotificationItemPanicGuardPageViewModel(post, Navigation);
        }
    }
}
