using Shared.Business.Components;

namespace Shared.Business.PartnerComponents.JalbeTor
{
    /// <summary>
    /// The pages of the JalbeTor theme; it replaces none of the default ones yet.
    /// </summary>
    public class NavigationNextPageByJalbeTor : NavigationNextPage
    {
    }
}
