using Shared.Business.Components;

namespace Shared.Business.PartnerComponents.CynoVan
{
    /// <summary>
    /// The pages of the CynoVan theme; it replaces none of the default ones yet.
    /// </summary>
    public class NavigationNextPageOfXt : NavigationNextPage
    {
    }
}
