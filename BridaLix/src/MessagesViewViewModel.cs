/*
 * Backs a modal page that shows one notification post together with its images and attached
 * documents. The constructor stores the post, wires the commands, subscribes to the "showGallery"
 * message and starts GetAttachedFiles without waiting for it. GetAttachedFiles merges the post's
 * own image fields with files fetched from the server, sorts them into a gallery list and a
 * document list, and picks single-image or gallery mode. A later "showGallery" message marks one
 * gallery entry as selected by its index and pushes the gallery preview on the same navigation
 * stack.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BridaLix
{
    public class MessagesViewViewModel : ObservableObject
    {
        #region Fields
        private Models.Post _Article;
        private List<GalleryModel> _gallery;
        private bool _isGallery;
        private List<AttachedFilesModel> _attachedFiles;
        /// <summary>
        /// Image opened by ImageComprobanteCommand; set from the first background image and
        /// overwritten by the lone gallery entry when only one image exists.
        /// </summary>
        private string _imagePost;
        #endregion

        #region Properties
        public bool IsGallery
        {
            get { return _isGallery; }
            set { SetProperty(ref _isGallery, value); }
        }

        public string ImagePost
        {
            get { return _imagePost; }
            set { SetProperty(ref _imagePost, value); }
        }

        public Models.Post Article
        {
            get { return _Article; }
            set { SetProperty(ref _Article, value); }
        }

        public GalleryModel ImageSelectedItem { get; set; }

        public List<GalleryModel> Gallery
        {
            get { return _gallery; }
            set { SetProperty(ref _gallery, value); }
        }
        public List<AttachedFilesModel> AttachedFiles
        {
            get { return _attachedFiles; }
            set { SetProperty(ref _attachedFiles, value); }
        }

        public ICommand ArticleImageCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand ImageComprobanteCommand { get; set; }
        /// <summary>
        /// Static, so each new instance replaces the shared command; this works because Link uses
        /// no instance state.
        /// </summary>
        public static ICommand LinkCommand { get; set; }
        public INavigation Navigation { get; set; }
        #endregion

        public MessagesViewViewModel(Models.Post post, INavigation navigation)
            : base(false)
        {
            Navigation = navigation;
            Article = post;
            CloseCommand = new Command(() => Close());
            ImageComprobanteCommand = new Command(() => ImagePreview());
            LinkCommand = new Command<string>((url) => Link(url));
            // Starts empty so bindings have a list before the asynchronous fetch finishes.
            AttachedFiles = new List<AttachedFilesModel>();
            // The int argument is a position in Gallery: the entry at that index gets Selected =
            // true and all others false, so with arg 2 and four entries only the third is
            // selected. Gallery itself is assigned by GetAttachedFiles.
            MessagingCenter.Subscribe<GalleryModel, int>(this, "showGallery", (GalleryModel sender, int arg) =>
            {
                int count = 0;
                foreach (var item in Gallery)
                {
                    if (count == arg) { Gallery[count].Selected = true; }
                    else { Gallery[count].Selected = false; }
                    count++;
                }
                NavigateToGalleryPreView();
            });
            // async void, so the constructor returns before the request completes and the
            // properties fill in later through change notifications.
            GetAttachedFiles();
        }
        /// <summary>
        /// Any exception from Launcher.OpenAsync, such as for a malformed url, is caught and
        /// ignored, so a failed link leaves the page unchanged.
        /// </summary>
        public static async void Link(string url)
        {
            try
            {
                await Launcher.OpenAsync(url);
            }
            catch (Exception)
            {

            }
        }

        public async void Close()
        {
            await Navigation.PopModalAsync(true);
        }
        /// <summary>
        /// Shows ImagePost in a modal PreviewPage; navigation errors are swallowed.
        /// </summary>
        private async void ImagePreview()
        {
            try
            {
                await Navigation.PushModalAsync(new PreviewPage(ImagePost));
            }
            catch
            {

            }
        }
        /// <summary>
        /// Passes the same list whose Selected flags the showGallery handler just set, so the
        /// preview can tell which image was chosen.
        /// </summary>
        private async void NavigateToGalleryPreView()
        {
            try
            {
                await Navigation.PushModalAsync(new PreviewGalleryPage(Gallery));
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Category 1 reads from the avisos attachments endpoint and any other category from the
        /// logros one, both keyed by NotifyId.
        /// </summary>
        public async void GetAttachedFiles()
        {
            HttpHelper<List<AttachedFilesModel>> service = new HttpHelper<List<AttachedFilesModel>>();
            List<AttachedFilesModel> response = new List<AttachedFilesModel>();
            if (Article.Category == 1)
            {
                response = await service.GetRestServiceDataAsync($"V2/notificaciones/avisos-archivos-adjuntos/{Article.NotifyId}");
            }
            else
            {
                response = await service.GetRestServiceDataAsync($"V2/notificaciones/logros-archivos-adjuntos/{Article.NotifyId}");
            }
            // count supplies sequential Ids, so an entry's Id follows its order of insertion into
            // the gallery list, which the showGallery index relies on.
            var gallery = new List<GalleryModel>();
            var Docs = new List<AttachedFilesModel>();
            var count = 0;

            #region Imagen de notificaciones
            // Each background image field counts only when it is non-empty and its text contains
            // ".jpg" or ".png" anywhere; the check is case-sensitive, so ".JPG" is skipped. These
            // are added before the server status is checked, so they appear even if the request
            // fails.
            if (Article.BackgroundImage != null && Article.BackgroundImage != "")
            {
                if (Article.BackgroundImage.Contains(".jpg") || Article.BackgroundImage.Contains(".png"))
                {
                    gallery.Add(new GalleryModel() { BackgroundImage = Article.BackgroundImage, Id = count });
                    ImagePost = Article.BackgroundImage;
                    count++;
                }
            }
            if (Article.BackgroundImage2 != null && Article.BackgroundImage2 != "")
            {
                if (Article.BackgroundImage2.Contains(".jpg") || Article.BackgroundImage2.Contains(".png"))
                {
                    gallery.Add(new GalleryModel() { BackgroundImage = Article.BackgroundImage2, Id = count });
                    count++;
                }
            }
            if (Article.BackgroundImage3 != null && Article.BackgroundImage3 != "")
            {
                if (Article.BackgroundImage3.Contains(".jpg") || Article.BackgroundImage3.Contains(".png"))
                {
                    gallery.Add(new GalleryModel() { BackgroundImage = Article.BackgroundImage3, Id = count });
                    count++;
                }
            }
            if (Article.BackgroundImage4 != null && Article.BackgroundImage4 != "")
            {
                if (Article.BackgroundImage4.Contains(".jpg") || Article.BackgroundImage4.Contains(".png"))
                {
                    gallery.Add(new GalleryModel() { BackgroundImage = Article.BackgroundImage4, Id = count });
                    count++;
                }
            }
            if (Article.BackgroundImage5 != null && Article.BackgroundImage5 != "")
            {
                if (Article.BackgroundImage5.Contains(".jpg") || Article.BackgroundImage5.Contains(".png"))
                {
                    gallery.Add(new GalleryModel() { BackgroundImage = Article.BackgroundImage5, Id = count });
                }
            }
            #endregion

            // Server files are appended only on HTTP 200; images go after the post's own images,
            // and everything else becomes a document that carries Navigation for opening it.
            if (service.StatusServer.StatusCode == System.Net.HttpStatusCode.OK)
            {
                //obtener listado de archivos
                if (response.Count > 1)
                {
                    // For example, with BackgroundImage and BackgroundImage2 already at Ids 0 and
                    // 1, a response of image, non-image, image yields gallery Ids 2 and 3 and one
                    // document.
                    foreach (var item in response)
                    {
                        if (item.TypeFile == "Image")
                        {
                            gallery.Add(new GalleryModel() { BackgroundImage = item.StoreName, Id = count });
                            count++;
                        }
                        else
                        {
                            Docs.Add(new AttachedFilesModel() { Name = item.Name, StoreName = item.StoreName, Size = item.Size, Navigation = Navigation });
                        }
                    }
                }
                else if (response.Count == 1)
                {
                    if (response[0].TypeFile == "Image")
                    {
                        gallery.Add(new GalleryModel() { BackgroundImage = response[0].StoreName, Id = count });
                        count = 1;
                    }
                    else
                    {
                        Docs.Add(new AttachedFilesModel() { Name = response[0].Name, StoreName = response[0].StoreName, Size = response[0].Size, Navigation = Navigation });
                    }
                }
            }
            // With exactly one image the page shows it directly through ImagePost and Gallery is
            // left as it was; otherwise Gallery is replaced, even by an empty list when no images
            // were found.
            if (gallery.Count == 1)
            {
                ImagePost = gallery[0].BackgroundImage;
                IsGallery = false;
            }
            else
            {
                IsGallery = true;
                Gallery = gallery;
            }
            AttachedFiles = Docs;
        }
    }
}
