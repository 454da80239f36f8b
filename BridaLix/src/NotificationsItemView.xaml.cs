/*
 * A page that shows one post by creating its XAML layout and binding it to a view model built from
 * that post.
 */
using FFImageLoading.Forms;
using BridaLix.Models;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsItemView : ContentPage
    {
        public NotificationsItemView(Post post)
        {
            InitializeComponent();
            // The view model gets the post and this page's Navigation, so its bindings can
            // navigate from this page.
            this.BindingContext = new NotificationsItemViewModel(post, this.Navigation);
        }
    }
}
