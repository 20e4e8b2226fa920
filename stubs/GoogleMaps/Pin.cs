// Stand-in for Xamarin.Forms.GoogleMaps (not served here): a marker on the map. Nothing is drawn;
// the map keeps its pins and the launcher's text screen lists them.
namespace Xamarin.Forms.GoogleMaps
{
    public sealed class Pin
    {
        public string Label { get; set; }

        public Position Position { get; set; }

        public BitmapDescriptor Icon { get; set; }

        public PinType Type { get; set; }

        /// <summary>Any object the app keeps with the pin.</summary>
        public object Tag { get; set; }

        /// <summary>The point of the icon that sits on Position, as fractions of its size (0.5,1 = bottom centre).</summary>
        public Point Anchor { get; set; } = new Point(0.5, 1);

        public int ZIndex { get; set; }
    }

    public enum PinType
    {
        Generic,
        Place
    }
}
