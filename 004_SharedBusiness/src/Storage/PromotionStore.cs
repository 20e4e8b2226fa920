using System.Linq;
using Shared.Connect.Constant;

namespace Shared.Business.Storage
{
    /// <summary>
    /// The promo code of the booking, as the price check judged it (Status, its message), and the
    /// discount it gives the vehicle type chosen (Value, VND; see Update).
    /// </summary>
    public class PromotionStore
    {
        public string Code { get; set; }

        public PromotionStatus Status { get; set; }

        public string Message { get; set; }

        public int Value { get; set; }

        public bool IsValid => Status == PromotionStatus.Valid && !string.IsNullOrEmpty(Code);

        /// <summary>Takes the discount of the vehicle type chosen from the last prices.</summary>
        public void Update()
        {
            var active = SessionStore.ActiveBooked;
            Value = active.ChildPrices?.FirstOrDefault(p => p.CarType == active.VehicleType?.VehicleId)?.ValueSale ?? 0;
        }
    }
}
