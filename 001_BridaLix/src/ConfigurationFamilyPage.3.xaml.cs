using BridaLix.Controls.Notification.Model;
using BridaLix.Services;
using BridaLix.SignalR;
using BridaLix.Views.Configuration.Template;
using BridaLix.Views.Home;
using BridaLix.Views.Login.Entryes;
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
            // Runs after InitializeComponent, which is what creates lstNotifyList.
            lstNotifyList.ItemTemplate = CreateNotifyItemTemplate();
        }

        private static DataTemplate CreateNotifyItemTemplate()
        {
            // The lambda runs once per cell, so each row gets its own ThemeItemTemplate.
            return new DataTemplate(() => new ViewCell { View = new ThemeItemTemplate() });
        }

    }
}
