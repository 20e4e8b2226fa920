/*
 * Fire-and-forget toast: Show queues work on the main thread, pushes a popup with the message,
 * waits the duration in milliseconds, then removes the popup.
 */
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Shared.Core.Constant;
using Xamarin.Forms;

namespace Shared.Core.Dialog
{
    /// <summary>A short message over the page that closes by itself after its duration.</summary>
    public class Toast : AbstractPopup
    {
        private Toast(string message)
        {
            MessageLabel.Text = message;
        }

        public static void Show(string message, ToastDuration duration = ToastDuration.Short)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                var toast = new Toast(message);
                await toast.Show();
                await Task.Delay((int)duration);
                // Skips removal when the toast is no longer showing, for example after it was
                // closed some other way.
                if (IsShowing(toast)) await PopupNavigation.Instance.RemovePageAsync(toast);
            });
        }
    }
}
