/*
 * Popup page built from its XAML layout that removes itself from the popup stack when its close
 * handler runs.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace BridaLix
{
    public partial class IrregularDialog : PopupPage
    {
        public IrregularDialog()
        {
            InitializeComponent();
        }

        void OnClose(object sender, EventArgs e)
        {
            // Passing true animates the removal of the topmost popup, which is this dialog while
            // it is showing.
            PopupNavigation.Instance.PopAsync(true);
        }
    }
}
