/*
 * Reuses the new-UI booking page view model as-is, adding no behavior.
 */
namespace Shared.Business.Components.Branch.OldUI.Main
{
    public class BookingPageOfOldUiViewModel : Home.Main.BookingPageOfNewUiViewModel
    {
        public BookingPageOfOldUiViewModel() : base()
        {
        }
    }
}
