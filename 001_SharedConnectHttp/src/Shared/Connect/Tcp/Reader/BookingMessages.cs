using Shared.Connect.SerializeByte;

namespace Shared.Connect.Tcp.Reader
{
    /// <summary>The cars dispatch is asking for the booking (CarCount: how many are near).</summary>
    public class CarsInfoMessage2102
    {
        [PropertyIndex(Index = 0)]
        public string BookId { get; set; }

        [PropertyIndex(Index = 1)]
        public int CarCount { get; set; }
    }

    /// <summary>The car that took the booking: its driver, plate, type, company and where it is.</summary>
    public class CatchedCarMessage2104
    {
        [PropertyIndex(Index = 0)]
        public string BookId { get; set; }

        [PropertyIndex(Index = 1)]
        public string DriverName { get; set; }

        [PropertyIndex(Index = 2)]
        public string DriverPhone { get; set; }

        [PropertyIndex(Index = 3)]
        public string Plate { get; set; }

        [PropertyIndex(Index = 4)]
        public int CarType { get; set; }

        [PropertyIndex(Index = 5)]
        public int CompanyId { get; set; }

        [PropertyIndex(Index = 6)]
        public float Lat { get; set; }

        [PropertyIndex(Index = 7)]
        public float Lng { get; set; }
    }

    /// <summary>The driver of a goods order (as the caught car).</summary>
    public class OrderDriverInfoMessage2119 : CatchedCarMessage2104
    {
    }

    /// <summary>The goods order was taken: what the sender pays (VND) and the parcel's shipping mark.</summary>
    public class OrderTripMessage2118
    {
        [PropertyIndex(Index = 0)]
        public string BookId { get; set; }

        [PropertyIndex(Index = 1)]
        public int SenderPayment { get; set; }

        [PropertyIndex(Index = 2)]
        public string ShippingMark { get; set; }
    }

    /// <summary>No car took the booking; Message: the operator's words, if any.</summary>
    public class OperatorCancelMessage2151
    {
        [PropertyIndex(Index = 0)]
        public string BookId { get; set; }

        [PropertyIndex(Index = 1)]
        public string Message { get; set; }
    }
}
