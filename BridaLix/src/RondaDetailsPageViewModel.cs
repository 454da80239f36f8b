/*
 * Holds one round history record for a details page and, through ImageComprobanteCommand, opens
 * its route image in a modal PreviewPage.
 */
using BridaLix.Models;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class RondaDetailsPageViewModel : ObservableObject
    {
        private RondaHistorialModel _rondaHistorial;
        public RondaHistorialModel RondaHistorial
        {
            get => _rondaHistorial;
            set
            {
                SetProperty(ref _rondaHistorial, value);
            }
        }

        public ICommand ImageComprobanteCommand { set; get; }
        public INavigation Navigation { get; set; }
        public RondaDetailsPageViewModel(INavigation navigation, RondaHistorialModel rondaHistorial)
        {
            RondaHistorial = rondaHistorial;
            Navigation = navigation;
            ImageComprobanteCommand = new Command(() =>
            {
                this.ImagePreview();
            });
        }

        private async void ImagePreview()
        {
            try
            {
                // Only a non-null, non-empty ImagenRecorrido opens the preview. The empty catch
                // swallows any failure from the push, so the page simply stays as it is.
                if (RondaHistorial.ImagenRecorrido != null && RondaHistorial.ImagenRecorrido != "")
                    await Navigation.PushModalAsync(new PreviewPage(RondaHistorial.ImagenRecorrido));
            }
            catch
            {

            }
        }
    }
}
