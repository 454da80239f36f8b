/*
 * Shows a gallery preview that starts on the selected image, moves the index within the gallery's
 * bounds, and closes the modal page.
 */
using System.Collections.Generic;
using BridaLix.Models;
using System.Windows.Input;
using Xamarin.Forms;

namespace BridaLix
{
    public class PreviewGalleryPageViewModel : ObservableObject
    {
        List<GalleryModel> _gallery;
        public List<GalleryModel> Gallery
        {
            get => _gallery;
            set => SetProperty(ref _gallery, value);
        }

        int _selectedImageIndex1;
        public int SelectedImageIndex
        {
            get => _selectedImageIndex1;
            set => SetProperty(ref _selectedImageIndex1, value);
        }

        public ICommand CloseImagePreviewCommand { get; set; }
        public ICommand NextImageCommand { get; set; }
        public ICommand PrevImageCommand { get; set; }

        /// <summary>
        /// If several items are Selected, the last one wins; if none is, the index stays 0. For
        /// example, in three images with only the second selected, the preview starts at index 1.
        /// </summary>
        public PreviewGalleryPageViewModel(INavigation navigation, List<GalleryModel>gallery)
        {
            Gallery = gallery;
            var i = 0;
            foreach (var item in Gallery)
            {
                if (item.Selected)
                {
                    SelectedImageIndex = i;
                }
                i++;
            }

            // The navigation argument is captured only by this closure and is not stored
            // elsewhere.
            CloseImagePreviewCommand = new Command(() =>
            {
                ClosePreview(navigation);
            });

        }


        /// <summary>
        /// The index stops at the last image. With three images, moving on from index 2 leaves it
        /// at 2.
        /// </summary>
        public void NextImage()
        {
            if (SelectedImageIndex < (Gallery.Count - 1))
            {
                SelectedImageIndex++;
            }
        }

        /// <summary>
        /// The index stops at 0, so moving back from the first image does nothing.
        /// </summary>
        public void PrevImage()
        {
            if (SelectedImageIndex > 0)
            {
                SelectedImageIndex--;
            }
        }

        public async void ClosePreview(INavigation navigation)
        {
            await navigation.PopModalAsync();
        }
    }
}
