/*
 * Shows a list of posts and opens a detail page for the tapped one. The XAML loads lazily on the
 * first OnAppearingView call, and each call then builds a new view model from a config service and
 * a section service tied to the given tab control. OnAppearingView must run before the other
 * methods, because it creates lstNotify and ViewModel.
 */
using System;
using Xamarin.Forms;
using BridaLix.Services;
using BridaLix.Models;
using UXDivers.Grial;

namespace BridaLix
{
    public partial class NotificationsList : ContentView
    {
        /// <summary>
        /// Keeps InitializeComponent to the first appearance, though OnAppearingView runs on every
        /// appearance.
        /// </summary>
        bool IsInit;
        NotificationsListViewModel ViewModel { get; set; }

        public NotificationsList()
        {
            IsInit = false;
        }

        public void OnAppearingView(TabControl tabControl)
        {
            if (!IsInit)
            {
                InitializeComponent();
                IsInit = true;
            }

            var config = new ConfigService();
            var svc = new SectionService(tabControl);
            // Every appearance replaces the previous view model and binding context.
            this.ViewModel = new NotificationsListViewModel(Navigation, config, svc);

            this.BindingContext = ViewModel;
        }


        public void UnSelectItemList()
        {
            lstNotify.SelectedItem = null;
        }




        void OnMore(object sender, EventArgs e)
        {
            var item = (MenuItem)sender;
        }

        void OnDelete(object sender, EventArgs e)
        {
            var item = (MenuItem)sender;
            string strDel = "More Context Action" + item.CommandParameter + " more context action";
        }

        async void OnItemTapped(object sender, EventArgs e)
        {
            var item = (ListView)sender;
            var post = (Post)item.SelectedItem;
            // Posts without a background image open the text-only page; others open the image
            // page.
            if (post.BackgroundImage == null)
            {
                await Navigation.PushAsync(new NotificationsItemTextView(post));
            }
            else
            {
                var detailPage = new NotificationsItemView(post);
                await Navigation.PushAsync(detailPage);
            }
        }

        void OnRefreshing(object sender, EventArgs e)
        {
            var list = sender as ListView;
            ViewModel.RefreshList();
            // Hides the pull-to-refresh indicator once RefreshList returns.
            list.EndRefresh();
        }

        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var item = e.Item;
        }
    } 
}
