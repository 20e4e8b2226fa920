namespace Shared.Connect.Controller.OrderTrip
{
    /// <summary>
    /// One vehicle type's price from the check before booking (the wallet-not-enough popup gets
    /// the list).
    /// </summary>
    public class CheckBeforeBookOrderItem
    {
    }
}
