/*
 * Shows a popup whose image is loaded from a URI string given to the constructor, and closes it
 * through the popup navigation stack. A settable access option raises change notification so
 * bindings can follow it.
 */
using System;
using System.Collections.Generic;
using BridaLix.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Controls.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemoteOptionsDialog : PopupPage
    {
        private List<AccessOptionModel> _accessOptions;
        private string _title;
        private AccessOptionModel _accessOption;

        public AccessOptionModel AccessOption
        {
            get
            {
                return _accessOption;
            }
            set
            {
                _accessOption = value;
                // With no argument, the caller's member name is used, so bindings are told that
                // AccessOption changed.
                OnPropertyChanged();
            }
        }

        public RemoteOptionsDialog(string qr)
        {
            InitializeComponent();

            _title = "hola mundo";

            // A null or non-absolute string makes the Uri constructor throw; the downloaded image
            // stays cached for 7 days.
            Imagen.Source = new UriImageSource
            {
                Uri = new Uri(qr),
                CachingEnabled = true,
                CacheValidity = new TimeSpan(7, 0, 0, 0)
            };
        }

        private void OnClose(object sender, EventArgs e)
        {
            // Pops the topmost popup without awaiting it.
            PopupNavigation.Instance.PopAsync();
        }
    }
}
