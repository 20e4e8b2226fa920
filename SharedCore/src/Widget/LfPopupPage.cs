using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace Shared.Core.Widget
{
    /// <summary>
    /// Base of the app's popups, shown over the current page on the popup stack.
    /// </summary>
    public class LfPopupPage : PopupPage
    {
        public static Task Show(LfPopupPage page) => PopupNavigation.Instance.PushAsync(page);

        public static bool IsShowing(PopupPage page) => page != null && PopupNavigation.Instance.PopupStack.Contains(page);

        /// <summary>Closes the top popup, if any.</summary>
        public static Task DismissAsync() =>
            PopupNavigation.Instance.PopupStack.Any() ? PopupNavigation.Instance.PopAsync() : Task.CompletedTask;

        public static Task DismissAll() => PopupNavigation.Instance.PopAllAsync();
    }
}
