/*
 * How a weight fee is given: as a fixed amount of money, as a percentage or by weight.
 */
namespace Shared.Connect.Http.OrderTrip
{
    public enum WeightFeeType
    {
        Money = 0,
        Percent = 1,
        ByWeight = 2,
    }
}
