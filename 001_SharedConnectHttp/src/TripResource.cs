namespace Shared.Connect.Http
{
    /// <summary>
    /// A finished trip's data, handed to the thank-you popup. Nothing in the repo reads a member of
    /// it yet.
    /// </summary>
    public class TripResource
    {
    }
}
