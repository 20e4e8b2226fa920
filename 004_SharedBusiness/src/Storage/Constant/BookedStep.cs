namespace Shared.Business.Storage.Constant
{
    /// <summary>
    /// Where a booking stands: Initbook = being prepared (not sent), Start = sent, CarsInfo = cars
    /// are being offered, CaughtCar = a car took it.
    /// </summary>
    public enum BookedStep
    {
        Initbook = 0,
        Start = 1,
        CarsInfo = 2,
        CaughtCar = 3
    }
}
