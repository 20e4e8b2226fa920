using System.Collections.Generic;
using Shared.Connect.Http.OrderTrip;

namespace Shared.Business.Components.Branch.Delivery
{
    /// <summary>
    /// The delivery orders being put together before they are sent (the multi-delivery cart of this
    /// launch). The load screen forgets them at every start.
    /// </summary>
    public static class OrderStore
    {
        private static readonly List<NewOrderTrip> Orders = new List<NewOrderTrip>();

        /// <summary>Forgets every order being made.</summary>
        public static void Clear()
        {
            lock (Orders)
            {
                Orders.Clear();
            }
        }
    }
}
