/*
 * Shows one notification post on a compiled XAML page, bound to a view model built from the post
 * and this page's navigation.
 */
using BridaLix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsItemTextView : ContentPage
    {
        public NotificationsItemTextView(Post post)
        {
            InitializeComponent();
            // Set after InitializeComponent, so the bindings declared in XAML resolve against this
            // view model.
            BindingContext = new NotificationsItemViewModel(post, Navigation);
        }
    }
}
