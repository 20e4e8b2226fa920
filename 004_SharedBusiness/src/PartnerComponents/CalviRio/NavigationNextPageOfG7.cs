using Shared.Business.Components;

namespace Shared.Business.PartnerComponents.CalviRio
{
    /// <summary>
    /// The pages of the G7 taxi theme; it replaces none of the default ones.
    /// </summary>
    public class NavigationNextPageOfG7 : NavigationNextPage
    {
    }
}
