/*
 * Backs a modal page that displays one post and offers a single command, which pops the modal with
 * animation; the post and navigation come from the caller and are not changed here.
 */
using System;
using System.Windows.Input;
using BridaLix.Models;
using Xamarin.Forms;

namespace BridaLix
{
    public class NotificationItemPanicGuardPageViewModel : ObservableObject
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

        public ICommand CloseCommand { get; set; }
        public INavigation Navigation { get; set; }
        #endregion

        public NotificationItemPanicGuardPageViewModel(Post post, INavigation navigation)
            :base(false)
        {
            Article = post;
            Navigation = navigation;

            CloseCommand = new Command(() => Close());
        }

        public async void Close()
        {
            await Navigation.PopModalAsync(true);
        }
    }
}
