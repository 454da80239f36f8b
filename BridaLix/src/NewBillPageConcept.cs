/*
 * Code-behind for a XAML page that builds its view model from the page's navigation and a new
 * dialog service, binds it, and passes loaded image dimensions to it.
 */
using Rg.Plugins.Popup.Services;
using BridaLix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmHelpers;
using System.Net.Http;
using Newtonsoft.Json;

namespace BridaLix
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewBillPageConcept : ContentPage
    {
        readonly NewBillPageConceptViewModel viewModel;

        public NewBillPageConcept()
        {
            InitializeComponent();

            // Creation of dependency for the DialogServices
            var DialogService = new DialogService();
            viewModel = new NewBillPageConceptViewModel(Navigation, DialogService);
            // XAML bindings on this page resolve against this view model.
            BindingContext = viewModel;

        }

        /// <summary>
        /// Runs when the cached image finishes loading, giving its width and height to the view
        /// model.
        /// </summary>
        private void ImgOrigin_Success(object sender, FFImageLoading.Forms.CachedImageEvents.SuccessEventArgs e)
        {
            viewModel.GetNewSizedImage(e.ImageInformation.OriginalWidth, e.ImageInformation.CurrentHeight);
        }
    }
}
