using Shared.Business.Resources;
using Shared.Core.Dialog;

namespace Shared.Business.Components.Branch.Delivery
{
    public static class OrderUtils
    {
        /// <summary>The goods order's driver: the car search shows it once it came; until then the customer is told it will.</summary>
        public static void ShowOrderDriverInfoDetail(bool received)
        {
            if (!received) Toast.Show(Strings.OrderWaitDriver);
        }
    }
}
