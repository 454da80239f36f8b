/*
 * Code-behind for a page that creates its view model with a dialog service, binds it, and turns
 * each panic button status change into a down or up call on that view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanicPage : ContentPage
    {
        PanicPageViewModel viewModel;

        public PanicPage()
        {
            InitializeComponent();

            var dialogService = new Services.DialogService();

            viewModel = new PanicPageViewModel(dialogService);
            BindingContext = viewModel;
        }

        private void PanicButton_StatusChanged(object sender, EventArgs e)
        {
            // Each status change makes exactly one call: down while pressed, otherwise up.
            if (((PanicButton)sender).IsPressed)
            {
                viewModel.PanicButtonDown();
                return;
            }

            viewModel.PanicButtonUp();
        }
    }
}
