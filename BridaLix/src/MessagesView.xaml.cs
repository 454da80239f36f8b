/*
 * Builds a page for one post and binds it to a view model that receives the post and this page's
 * navigation.
 */
using BridaLix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesView : ContentPage
    {
        public MessagesView(Post post)
        {
            InitializeComponent();
            BindingContext = new MessagesViewViewModel(post, Navigation);
        }
    }
}
