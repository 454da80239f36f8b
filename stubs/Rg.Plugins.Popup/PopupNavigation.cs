// Stand-in for Rg.Plugins.Popup's PopupNavigation: the stack of popups shown over the app's pages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Contracts;

    public static class PopupNavigation
    {
        static readonly Lazy<IPopupNavigation> instance = new Lazy<IPopupNavigation>(() => new PopupNavigationImpl());

        public static IPopupNavigation Instance
        {
            get { return instance.Value; }
        }
    }

    internal class PopupNavigationImpl : IPopupNavigation
    {
        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (stack)
                {
                    return stack.ToList();
                }
            }
        }

        /// <summary>
        /// The animate argument is ignored and nothing is drawn in this stub: the page is only
        /// added to the list and sent SendAppearing, whereas the plugin also shows and animates it
        /// on the platform.
        /// </summary>
        public async Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            lock (stack)
            {
                if (stack.Contains(page))
                    throw new InvalidOperationException("The popup is already shown.");
                stack.Add(page);
            }
            if (page.Parent == null && Application.Current != null)
                page.Parent = Application.Current;
            page.SendAppearing();
            // As on a phone, the push completes after the platform has shown the popup, not within the caller's turn.
            await Task.Yield();
        }

        public async Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (stack)
            {
                if (stack.Count == 0)
                    throw new InvalidOperationException("No popup is shown.");
                page = stack[stack.Count - 1];
            }
            await RemovePageAsync(page, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            while (PopupStack.Count > 0)
                await PopAsync(animate);
        }

        public async Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            lock (stack)
            {
                if (!stack.Remove(page))
                    throw new InvalidOperationException("The popup is not shown.");
            }
            page.SendDisappearing();
            if (page.Parent == Application.Current)
                page.Parent = null;
            await Task.CompletedTask;
        }
    }
}
