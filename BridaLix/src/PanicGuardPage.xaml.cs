/*
 * Builds the page's view model with a new DialogService and makes it the binding context; the
 * panic button's status event then passes each press or release to that view model.
 */
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PanicGuardPage : ContentPage
    {
        private PanicGuardPageViewModel viewModel;
        public PanicGuardPage()
        {
            InitializeComponent();
            DialogService dialogService = new DialogService();
            viewModel = new PanicGuardPageViewModel(dialogService);
            BindingContext = viewModel;
        }

        private void PanicButton_StatusChanged(object sender, System.EventArgs e)
        {
            // The sender is cast to PanicButton, so this handler must only be attached to that
            // control's event.
            if (((PanicButton)sender).IsPressed)
            {
                viewModel.PanicButtonDown();
            }
            else
            {
                viewModel.PanicButtonUp();
            }
        }
    }
}
