/*
 * Shows a file from a URL in a web view: the constructor binds a view model built from the URL and
 * titles the page with the file name, and finished navigation clears Indicador and marks the page
 * loaded.
 */
using BridaLix.ViewModels.Notifications;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix.Views.Notifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileViewerPage : ContentPage
    {
        FileViewerPageViewModel viewModel;
        public FileViewerPage(string fileUrl, string fileName)
        {
            InitializeComponent();

            viewModel = new FileViewerPageViewModel(fileUrl);
            BindingContext = viewModel;
            Title = fileName;
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
        }

        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // e.Result is not read, so these flags change on any navigation outcome.
            viewModel.Indicador = false;
            viewModel.IsPageLoaded = true;

        }
    }
}
