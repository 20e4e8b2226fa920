using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Confirm;

namespace Shared.Business.Components.Home.Main
{
    /// <summary>
    /// The booking page's strategy for the fragment it shows next (a theme derives its own;
    /// NavigationNextPage.GetBookNextFragment picks it).
    /// </summary>
    public partial class NextFragment
    {
        public NextFragment(IPageViewModel pageViewModel)
        {
            IPageViewModel = pageViewModel;
        }

        /// <summary>The page this strategy drives.</summary>
        public IPageViewModel IPageViewModel { get; }

        /// <summary>The pick-up and vehicle fragment; the shared strategy has none of its own.</summary>
        public virtual void ShowBookingFragment(BookingFragmentNavigationType isBack)
        {
        }

        /// <summary>The booking confirmation fragment; the shared strategy has none of its own.</summary>
        public virtual void ShowConfirmFragment(ConfirmFragmentParam param)
        {
        }
    }
}
