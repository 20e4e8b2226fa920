/*
 * Makes the inherited fragment navigation show old-UI fragments for the booking and confirm steps.
 * Each override creates a new fragment on every call and passes it, with null as the second
 * argument, to ShowView on the page view model that the base class holds.
 */
using Shared.Business.Components.Branch.OldUI.Book;
using Shared.Business.Components.Branch.OldUI.Confirm;
using Shared.Business.Components.Home.Main;

namespace Shared.Business.Components.Branch.OldUI.Main
{
    public class NextFragmentOldUi : NextFragment
    {
        public NextFragmentOldUi(BookingPageViewModel pageViewModel) : base(pageViewModel)
        {
        }

        public override void ShowBookingFragment(Home.Book.BookingFragmentNavigationType navigationType)
        {
            this.IPageViewModel.ShowView(new BookingFragmentOldUi(), null);
        }

        public override void ShowConfirmFragment(Home.Confirm.ConfirmFragmentParam param)
        {
            this.IPageViewModel.ShowView(new ConfirmFragmentOldUi(), null);
        }
    }
}
