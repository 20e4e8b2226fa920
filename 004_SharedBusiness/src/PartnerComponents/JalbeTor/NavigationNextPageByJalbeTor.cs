using Shared.Business.Components;
using Shared.Business.Components.Branch.JalbeTor;
using Shared.Business.Components.Home.Main;

namespace Shared.Business.PartnerComponents.JalbeTor
{
    /// <summary>The pages of the JalbeTor theme: its booking strategy (favourite companies, retry with them).</summary>
    public class NavigationNextPageByJalbeTor : NavigationNextPage
    {
        public override NextFragment GetBookNextFragment(IPageViewModel pageViewModel)
        {
            return new JalbeTorNextFragment(pageViewModel);
        }
    }
}
