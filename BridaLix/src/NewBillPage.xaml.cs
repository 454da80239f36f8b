/*
 * Builds a view model from the page's navigation, a new dialog service and an optional bill, and
 * binds the page to it; when the cached image finishes loading, its dimensions are passed back to
 * that view model.
 */
using FFImageLoading.Forms;
using BridaLix.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewBillPage : ContentPage
    {
        DialogService dialogService;
        NewBillPageViewModel viewModel;

        public NewBillPage(Models.BillModel billModel = null)
        {
            InitializeComponent();

            dialogService = new DialogService();
            viewModel = new NewBillPageViewModel(Navigation, dialogService, billModel);
            BindingContext = viewModel;
        }

        private void ImgOrigin_Success(object sender, CachedImageEvents.SuccessEventArgs e)
        {
            // Runs only after a successful load, when the loaded image's information is available.
            viewModel.GetNewSizedImage(e.ImageInformation.OriginalWidth, e.ImageInformation.CurrentHeight);
        }
    }
}
