/*
 * Which party a payment group belongs to, sender or receiver; numbering starts at 1.
 */
namespace Shared.Connect.Http.OrderTrip
{
    public enum PaymentGroupTypeEnum
    {
        Sender = 1,
        Receiver = 2
    }
}
