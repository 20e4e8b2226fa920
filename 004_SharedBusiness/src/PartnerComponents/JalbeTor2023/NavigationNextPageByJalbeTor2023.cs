using Shared.Business.Components;

namespace Shared.Business.PartnerComponents.JalbeTor2023
{
    /// <summary>
    /// The pages of the JalbeTor 2023 theme; it replaces none of the default ones yet.
    /// </summary>
    public class NavigationNextPageByJalbeTor2023 : NavigationNextPage
    {
    }
}
