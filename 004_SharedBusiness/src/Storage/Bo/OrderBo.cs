using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>A goods order sent with a booking: what the sender pays, and the parcel's shipping mark.</summary>
    public partial class OrderTrip : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public int SenderPayment { get; set; }
        public string ShippingMark { get; set; }
    }

    /// <summary>An order in the customer's cart (multi-delivery), by the customer's phone.</summary>
    public partial class ScheduleOrder : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public string Phone { get; set; }
    }
}
