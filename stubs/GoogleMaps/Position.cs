// Stand-in for Xamarin.Forms.GoogleMaps (not served here): a point on the map in degrees.
namespace Xamarin.Forms.GoogleMaps
{
    public struct Position
    {
        /// <summary>Latitude is clamped to [-90, 90] and longitude to [-180, 180].</summary>
        public Position(double latitude, double longitude)
        {
            Latitude = System.Math.Min(System.Math.Max(latitude, -90.0), 90.0);
            Longitude = System.Math.Min(System.Math.Max(longitude, -180.0), 180.0);
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
