/*
 * Tap handlers for a profile view: opening access tags pushes a new page onto the current
 * navigation stack, while logging out replaces the app's root page with a fresh verification flow.
 */
using System;
using BridaLix.Resx;
using BridaLix.Services;
using BridaLix.Services.API;
using BridaLix.Services.API.Models;

using BridaLix.Views.AccessTags;
using BridaLix.Views.ChangePassWord;
using BridaLix.Views.CodeVerify;
using BridaLix.Views.Dialogs;
using BridaLix.Views.OpenPlace;
using UXDivers.Artina.Shared;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserProfilePage : ContentView
    {
        public UserProfilePage()
        {
            InitializeComponent();
        }


        private async void OnTapTags(object sender, EventArgs e)
        {
            var contentPage = new AccessTagsMain
            {
                BindingContext = new AccessTagsMainModel()
            };

            // When the root is a MainPage, the page goes onto its Detail stack; otherwise it goes
            // onto the root page's own stack.
            if (Application.Current.MainPage is MainPage master)
            {
                await master.Detail.Navigation.PushAsync(contentPage);
            }
            else
            {
                await App.Current.MainPage.Navigation.PushAsync(contentPage);
            }
        }


        private async void OnTapLogOut(object sender, EventArgs e)
        {
             // Assigning MainPage instead of pushing discards all existing navigation history, so
             // Back cannot return to the profile.
             Application.Current.MainPage = new NavigationPage(new VerifyPage()) { BarBackgroundColor = (Color)App.Current.Resources["NavigationPageBarTopBackgroundColor"], BarTextColor = (Color)App.Current.Resources["GrialGreyValue20"] };
        }
    }
}
