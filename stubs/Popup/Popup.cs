// Stand-in for Rg.Plugins.Popup (not served here): popup pages kept on one stack over the app's
// pages. The text screen of the launcher shows the top popup.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    using Rg.Plugins.Popup.Pages;

    public interface IPopupNavigation
    {
        event EventHandler Changed;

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
    using Rg.Plugins.Popup.Pages;

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        private class PopupStackNavigation : IPopupNavigation
        {
            private readonly List<PopupPage> _stack = new();

            public event EventHandler Changed;

            public IReadOnlyList<PopupPage> PopupStack
            {
                get { lock (_stack) return _stack.ToArray(); }
            }

            /// <summary>
            /// In this stub, animate is ignored and the returned task is already complete; the real
            /// service animates the popup when animate is true.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                lock (_stack) _stack.Add(page);
                Page(page, true);
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true)
            {
                PopupPage page;
                lock (_stack)
                {
                    if (_stack.Count == 0) throw new InvalidOperationException("No popup to pop");
                    page = _stack[^1];
                    _stack.RemoveAt(_stack.Count - 1);
                }
                Page(page, false);
                return Task.CompletedTask;
            }

            public Task PopAllAsync(bool animate = true)
            {
                PopupPage[] pages;
                lock (_stack)
                {
                    pages = _stack.ToArray();
                    _stack.Clear();
                }
                foreach (var page in pages) Page(page, false);
                return Task.CompletedTask;
            }

            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                bool removed;
                lock (_stack) removed = _stack.Remove(page);
                if (removed) Page(page, false);
                return Task.CompletedTask;
            }

            private void Page(PopupPage page, bool shown)
            {
                if (shown) page.SendAppearing();
                else page.SendDisappearing();
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    /// <summary>
    /// This class is empty in this stub, while the real one adds methods to INavigation for pushing
    /// and popping popups.
    /// </summary>
    public static class NavigationExtension
    {
    }
}
