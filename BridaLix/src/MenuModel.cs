using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BridaLix
{
    /// <summary>
    /// One entry of the options menu: its title and icon glyph, and the page it opens.
    /// </summary>
    public class MenuModel
    {
        /// <param name="name">Title shown in the menu.</param>
        /// <param name="pageType">Page created when the entry is chosen.</param>
        /// <param name="backgroundImage">Image behind the entry; empty for none.</param>
        /// <param name="icon">Glyph of the LineAwesome font.</param>
        /// <param name="isModal">Opens the page modally instead of pushing it.</param>
        /// <param name="inNavigationPage">Wraps a modal page in a NavigationPage.</param>
        /// <param name="hideNavigationBar">Hides the navigation bar of the opened page.</param>
        /// <param name="pageArgument">Passed to the page's constructor; null uses the parameterless one.</param>
        public MenuModel(string name, Type pageType, string backgroundImage, string icon, bool isModal, bool inNavigationPage, bool hideNavigationBar, object pageArgument)
        {
            Name = name;
            PageType = pageType;
            BackgroundImage = backgroundImage;
            Icon = icon;
            IsModal = isModal;
            InNavigationPage = inNavigationPage;
            HideNavigationBar = hideNavigationBar;
            PageArgument = pageArgument;
        }

        public string Name { get; }

        public Type PageType { get; }

        public string BackgroundImage { get; }

        public string Icon { get; }

        public bool IsModal { get; }

        public bool InNavigationPage { get; }

        public bool HideNavigationBar { get; }

        public object PageArgument { get; }

        public async Task NavigateToSample(INavigation navigation)
        {
            var page = (Page)(PageArgument == null ? Activator.CreateInstance(PageType) : Activator.CreateInstance(PageType, PageArgument));
            if (HideNavigationBar)
            {
                NavigationPage.SetHasNavigationBar(page, false);
            }
            if (IsModal)
            {
                await navigation.PushModalAsync(InNavigationPage ? new NavigationPage(page) : page);
            }
            else
            {
                await navigation.PushAsync(page);
            }
        }
    }
}
