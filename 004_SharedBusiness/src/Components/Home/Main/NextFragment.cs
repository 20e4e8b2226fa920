namespace Shared.Business.Components.Home.Main
{
    /// <summary>
    /// The booking page's strategy for the fragment it shows next (a theme may derive its own;
    /// NavigationNextPage.GetBookNextFragment picks it). Only its construction is here yet; the
    /// booking job adds the fragment steps (ShowBookingFragment, ShowConfirmFragment, ...).
    /// </summary>
    public partial class NextFragment
    {
        public NextFragment(IPageViewModel pageViewModel)
        {
            IPageViewModel = pageViewModel;
        }

        /// <summary>The page this strategy drives.</summary>
        public IPageViewModel IPageViewModel { get; }
    }
}
