/*
 * Backs a modal page for one post that can close itself and open the post's background image in a
 * full-screen preview.
 */
using System;
using System.Windows.Input;
using BridaLix.Models;
using BridaLix.Services;
using Xamarin.Forms;

namespace BridaLix
{
    public class NotificationsItemViewModel : ObservableObject
    {
        #region Fields
        private Post _Article;
        #endregion

        #region Properties
        public Post Article
        {
            get { return _Article; }
            set { SetProperty(ref _Article, value); }
        }

        public ICommand ArticleImageCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand ImageComprobanteCommand { get; set; }
        public INavigation Navigation { get; set; }
        #endregion


        public NotificationsItemViewModel(Post post, INavigation navigation)
            : base(false)
        {
            Navigation = navigation;
            Article = post;
            CloseCommand = new Command(() => Close());
            // Both image commands open the same PreviewPage for BackgroundImage; they differ only
            // in how the push is handled.
            ArticleImageCommand = new Command(() => PreviewPageImage());
            ImageComprobanteCommand = new Command(() => ImagePreview());
        }
        /// <summary>
        /// Starts the push without awaiting it, so it returns at once and an exception from
        /// PushModalAsync is not caught here.
        /// </summary>
        private void PreviewPageImage()
        {
            if (Article.BackgroundImage != "" && Article.BackgroundImage != null)
            {
                Navigation.PushModalAsync(new PreviewPage(Article.BackgroundImage));
            }
        }

        public async void Close()
        {
            await Navigation.PopModalAsync(true);
        }

        private async void ImagePreview()
        {
            try
            {
                // Nothing opens when BackgroundImage is null or empty; a failed push is ignored.
                if (Article.BackgroundImage != null && Article.BackgroundImage != "")
                {
                    await Navigation.PushModalAsync(new PreviewPage(Article.BackgroundImage));
                }
            }
            catch
            {

            }
        }
    }
}
