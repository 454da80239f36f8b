/*
 * One gallery image with an id, a background image and a Selected flag. Its command broadcasts the
 * id so a listener can show the gallery.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix.Models
{
    public class GalleryModel
    {
        public GalleryModel()
        {
            SelectedImageCommand = new Command(() => { SelectedImage(); });
        }

        public int Id { get; set; }
        public string BackgroundImage { get; set; }

        public bool Selected { get; set; }

        public ICommand SelectedImageCommand { get; set; }

        public async void SelectedImage()
        {
            // Subscribers receive this only if they subscribe to showGallery with the same
            // GalleryModel and int type pair.
            MessagingCenter.Send<GalleryModel, int>(this, "showGallery", this.Id);
        }
    }
}
