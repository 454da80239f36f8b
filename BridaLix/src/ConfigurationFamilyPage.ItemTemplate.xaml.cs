/*
 * Supplies ConfigurationFamilyPage with a list item template that shows each item through a
 * ThemeItemTemplate view.
 */
using BridaLix.Services;
using BridaLix.SignalR;
using BridaLix.Views.Configuration.Template;
using BridaLix.Views.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    public partial class ConfigurationFamilyPage : ContentPage
    {
        private static DataTemplate CreateNotifyItemTemplate()
        {
            // The lambda runs once per cell, so every item gets its own ThemeItemTemplate
            // instance.
            return new DataTemplate(() => new ViewCell { View = new ThemeItemTemplate() });
        }

    }
}
