/*
 * Both types are binary records whose fields go on the wire in Index order, so changing an index
 * or a property type changes the format.
 */
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http
{
    /// <summary>A member card: its serial, owner and balance.</summary>
    public class MemberCardModel
    {
        [PropertyIndex(Index = 0)]
        public string Serial { get; set; }

        [PropertyIndex(Index = 1)]
        public string Name { get; set; }

        /// <summary>
        /// A long field, written as 8 bytes; the int Point after it takes 4.
        /// </summary>
        [PropertyIndex(Index = 2)]
        public long TotalMoney { get; set; }

        [PropertyIndex(Index = 3)]
        public int Point { get; set; }
    }

    /// <summary>One transaction of a member card.</summary>
    public class HistoryPaymentCard
    {
        [PropertyIndex(Index = 0)]
        public long TotalMoney { get; set; }

        [PropertyIndex(Index = 1)]
        public long Money { get; set; }

        [PropertyIndex(Index = 2)]
        public long Time { get; set; }

        [PropertyIndex(Index = 3)]
        public string Note { get; set; }

        [PropertyIndex(Index = 4)]
        public string DriverName { get; set; }

        [PropertyIndex(Index = 5)]
        public string VehiclePlate { get; set; }

        /// <summary>
        /// Written as the underlying integral type of CardStatus, so its width comes from that
        /// enum's declaration.
        /// </summary>
        [PropertyIndex(Index = 6)]
        public CardStatus Status { get; set; }
    }
}
