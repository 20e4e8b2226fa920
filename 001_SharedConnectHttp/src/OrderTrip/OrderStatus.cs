/*
 * Order lifecycle states with gapped numeric codes that history and tracking responses carry as
 * JSON numbers, so renumbering a member changes what a received value means.
 */
namespace Shared.Connect.Http.OrderTrip
{
    public enum OrderStatus
    {
        None = 0,
        SystemReceivedOrder = 1,
        WaitingDriverReceive = 2,
        DriverReceived = 10,
        CaughtCar = 11,
        Delivering = 20,
        Done = 30,
        Returning = 40,
        Returned = 50,
        DriverTimeout = 58,
        CustCancel = 59,
        CustCanceled = 60,
        DriverCancel = 70,
        CantNominate = 90,
    }
}
