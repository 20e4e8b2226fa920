/*
 * Three order group stages numbered 0 to 2, with New as the default value.
 */
namespace Shared.Connect.Http.OrderTrip
{
    public enum OrderGroupStatus
    {
        New = 0,
        Processing = 1,
        Complete = 2
    }
}
