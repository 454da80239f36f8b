/*
 * Holds the post for a page that only displays it; there are no commands or loading, and the post
 * is set once in the constructor.
 */
using BridaLix.Models;
using BridaLix.Services;

namespace BridaLix
{
    public class NotificationsItemCasetaPageViewModel : ObservableObject
    {
        #region Fields
        private Post _article;
        #endregion

        #region Propeties
        public Post Article
        {
            get { return _article; }
            set { SetProperty(ref _article, value); }
        }
        #endregion

        #region Constructor
        public NotificationsItemCasetaPageViewModel(Post post)
            :base(false)
        {
            Article = post;
        }
        #endregion
    }
}
