/*
 * Shows one booth notice opened from a push notification. The constructor wraps the given Post in
 * its view model as the binding context, and OnClose pops the modal page.
 */
using System;
using BridaLix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsItemCasetaPage : ContentPage
    {
        public NotificationsItemCasetaPage(Post post)
        {
            InitializeComponent();
            BindingContext = new NotificationsItemCasetaPageViewModel(post);
        }

        private async void OnClose(object sender, EventArgs e)
        {
            // The booth notice is opened modally from a push notification.
            await Navigation.PopModalAsync();
        }
    }
}
