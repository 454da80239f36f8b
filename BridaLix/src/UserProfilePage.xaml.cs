/*
 * Delays building the profile view until it is first shown, then passes taps on to the view model.
 * The first OnAppearingView call loads the XAML, sets the family list template, creates the
 * services and makes the view model the binding context. Later calls only reload data. The tap
 * handlers use viewmodel, so they depend on OnAppearingView having run first.
 */
using System;
using BridaLix.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentView
    {
        private bool IsInit;
        private UserProfielPageViewModel viewmodel;
        private DialogService dialogService;
        public UserProfilePage()
        {
            // The XAML stays unloaded until OnAppearingView runs.
            IsInit = false;
        }

        public void OnAppearingView()
        {
            if (!IsInit)
            {
                InitializeComponent();
                // This runs after InitializeComponent because lstFamily exists only once the XAML
                // is loaded.
                lstFamily.ItemTemplate = CreateFamilyMembersTemplate();
                IsInit = true;
                dialogService = new DialogService();
                var configservice = new ConfigService();
                viewmodel = new UserProfielPageViewModel(Navigation, dialogService, configservice);
                BindingContext = viewmodel;
            }
            else
            {
                // On later appearances the existing view model is refreshed and nothing is
                // rebuilt.
                viewmodel.LoadData();
            }
        }
        private void OnTapLogOut(object sender, EventArgs args)
        {
            viewmodel.LogOut();
        }

        private async void OnTapTags(object sender, EventArgs args)
        {
            await viewmodel.NavigateToAccessTagPage();
        }

        private async void OnTapChangePass(object sender, EventArgs args)
        {
            await viewmodel.NavigateToChangePassWord();
        }

        private async void OnTapNavigateToCodeSingInFamily(object sender, EventArgs args)
        {
            await viewmodel.NavigateToCodeSingInFamily();
        }
    }
}
