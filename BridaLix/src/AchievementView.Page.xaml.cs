/*
 * Code-behind for a list page bound to an AchievementViewVieModel, where tapping a post opens one
 * of two detail pages depending on whether the post has a background image.
 */
using System;
using BridaLix.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AchievementView : ContentPage
    {
        public AchievementView()
        {
            InitializeComponent();
            // Bindings declared in the XAML resolve against this view model.
            BindingContext = new AchievementViewVieModel();
        }
        void OnMore(object sender, EventArgs e)
        {
            var menuItem = ((MenuItem)sender);
        }

        void OnDelete(object sender, EventArgs e)
        {
            var menuItem = ((MenuItem)sender);
        }

        async void OnItemTapped(object sender, EventArgs e)
        {
            // The ListView's selected item is cast to Post, so every item in the bound list is
            // expected to be one.
            var message = (Post)((ListView)sender).SelectedItem;
            // A post with a BackgroundImage is shown in NotificationsItemView; any other post is
            // shown in NotificationsItemTextView.
            if (message.BackgroundImage != null)
            {
                await Navigation.PushAsync(new NotificationsItemView(message));
            }
            else
            {
                await Navigation.PushAsync(new NotificationsItemTextView(message));
            }
        }

        /// <summary>
        /// Pull-to-refresh is ended at once, so the spinner stops without any data being reloaded.
        /// </summary>
        void OnRefreshing(object sender, EventArgs e)
        {
            (sender as ListView).EndRefresh();
        }
    }

}
