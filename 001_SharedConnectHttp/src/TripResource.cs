namespace Shared.Connect.Http
{
    /// <summary>
    /// A finished trip's data, handed to the thank-you popup.
    /// </summary>
    public class TripResource
    {
    }
}
