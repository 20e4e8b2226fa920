/*
 * Two wait popups that a background tap cannot close: one shows a spinner with text, the other
 * only a spinner.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Shared.Core.Resources;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Core.Dialog
{
    /// <summary>
    /// A waiting popup with a spinner and a message.
    /// </summary>
    public class WaitDialog : LfPopupPage
    {
        public WaitDialog(string message)
        {
            CloseWhenBackgroundIsClicked = false;
            // A null, empty or whitespace message falls back to the localized waiting text.
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new ActivityIndicator { IsRunning = true },
                    new Label { Text = string.IsNullOrWhiteSpace(message) ? Strings.Waiting : message }
                }
            };
        }

        public static Task Show(string message) => Show(new WaitDialog(message));
    }

    /// <summary>
    /// A waiting popup with only a spinner.
    /// </summary>
    public class WaitCircle : LfPopupPage
    {
        /// <summary>
        /// Holds only the most recent circle; Show overwrites it, so Dismiss removes only the last
        /// one shown.
        /// </summary>
        private static WaitCircle _current;

        public WaitCircle()
        {
            CloseWhenBackgroundIsClicked = false;
            Content = new ActivityIndicator { IsRunning = true, VerticalOptions = LayoutOptions.Center };
        }

        public static Task Show() => Show(_current = new WaitCircle());

        /// <summary>
        /// Returns a finished task when no circle has been shown yet; _current is not cleared after
        /// the removal.
        /// </summary>
        public static Task Dismiss() => _current == null ? Task.CompletedTask : PopupNavigation.Instance.RemovePageAsync(_current);
    }
}
