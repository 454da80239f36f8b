/*
 * A Xamarin.Forms view that is given a fresh view model, with config and section services, each
 * time its host calls OnAppearingView, and that reloads that model's data on pull-to-refresh.
 * OnAppearingView must run before any refresh, since ViewModel stays null until then.
 */
using BridaLix.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotifyGuardList : ContentView
    {
        NotifyGuardListViewModel ViewModel;

        public NotifyGuardList()
        {
            InitializeComponent();
        }

        public void OnAppearingView(TabControl tabControl)
        {
            ConfigService oConfigService = new ConfigService();
            SectionService oSectionService = new SectionService(tabControl);
            // Each call replaces the previous view model and its services.
            ViewModel = new NotifyGuardListViewModel(Navigation, oConfigService, oSectionService);
            BindingContext = ViewModel;

        }

        public void UnSelectItemList()
        {
            lstGuardNotify.SelectedItem = null;
        }

        void OnRefreshing(object sender, EventArgs e)
        {
            ListView listView = sender as ListView;
            ViewModel.LoadData();
            // Stops the pull-to-refresh indicator once LoadData returns.
            listView.EndRefresh();
        }
    }
}
