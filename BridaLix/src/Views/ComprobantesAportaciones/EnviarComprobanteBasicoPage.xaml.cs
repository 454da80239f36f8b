/*
 * Builds a page whose view model gets the page's navigation and a dialog service, passes loaded
 * image sizes to that view model, and keeps the page's entries holding numeric text.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using BridaLix.Services;
using BridaLix.ViewModels.ComprobantesAportaciones;

namespace BridaLix.Views.ComprobantesAportaciones
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnviarComprobanteBasicoPage : ContentPage
    {
        DialogService dialogService;
        EnviarComprobanteBasicoViewModel view;
        public EnviarComprobanteBasicoPage()
        {
            InitializeComponent();

            dialogService = new DialogService();
            view = new EnviarComprobanteBasicoViewModel(Navigation, dialogService);
            BindingContext = view;
        }

        private void ImgOrigin_Success(object sender, CachedImageEvents.SuccessEventArgs e)
        {
            try{
                // Any exception from resizing is swallowed, so the image stays as it was loaded.
                view.CambiarTamanioImagen(e.ImageInformation.OriginalWidth, e.ImageInformation.CurrentHeight);
            }catch{}
        }

        protected void TextChanged_Handler(object sender, TextChangedEventArgs e)
        {
            // Empty text becomes "0", and text rejected by double.TryParse under the current
            // culture is reverted, so typing "12a" restores "12". Setting Text raises this handler
            // again.
            if(string.IsNullOrEmpty(e.NewTextValue))
            {
                ((Entry)sender).Text = 0.ToString();
            }else if(double.TryParse(e.NewTextValue, out _) == false)
            {
                ((Entry)sender).Text = e.OldTextValue;
            }
        }
    }
}
