using Shared.Core.Widget;

namespace Shared.Business.Components.Branch.DeliveryMulti
{
    /// <summary>
    /// The cart's order list that the multi-delivery strategy opens. OrderListPage.xaml.cs is
    /// another app's page and stays out of the build.
    /// </summary>
    public class OrderListPage : LfContentPage
    {
    }
}
