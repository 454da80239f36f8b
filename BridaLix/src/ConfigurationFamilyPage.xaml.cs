/*
 * Code-behind for a page whose view model gets this page's Navigation and a new DialogService,
 * while a button click shows a fixed popup dialog.
 */
using BridaLix.Services;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationFamilyPage : ContentPage
    {
        public ConfigurationFamilyPage()
        {
            InitializeComponent();
            DialogService dialogService = new DialogService();
            BindingContext = new ConfigurationPageViewModel(Navigation, dialogService);
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            SimpleDialog simpleDialog = new SimpleDialog("aviso", "Mensaje 1");

            // The popup goes onto the plugin's shared popup stack, not this page's Navigation
            // stack.
            await PopupNavigation.Instance.PushAsync(simpleDialog);
        }
    }
}
