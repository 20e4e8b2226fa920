namespace Shared.Business.Components.Home.Confirm
{
    /// <summary>What the confirmation fragment is opened with.</summary>
    public class ConfirmFragmentParam
    {
        /// <summary>The cart's order being changed (null: a new one).</summary>
        public Storage.Bo.ScheduleOrder OldScheduleOrder { get; set; }

        /// <summary>The order went to the cart (the kind of order, the order).</summary>
        public System.Action<int, Storage.Bo.ScheduleOrder> AddToCard { get; set; }

        /// <summary>The order is to be booked now.</summary>
        public System.Action<Storage.Bo.ScheduleOrder> BookNow { get; set; }
    }
}
