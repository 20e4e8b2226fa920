using Shared.Business.Components;
using Shared.Business.Components.Home.Main;
using Shared.Business.PartnerComponents.CynoVan.Book;

namespace Shared.Business.PartnerComponents.CynoVan
{
    /// <summary>The pages of the CynoVan theme: its home (BookingConfirmOfXt) first on the booking page.</summary>
    public class NavigationNextPageOfXt : NavigationNextPage
    {
        public override NextFragment GetBookNextFragment(IPageViewModel pageViewModel)
        {
            return new NextFragmentOfXt(pageViewModel);
        }
    }
}
