// Stand-in for Xamarin.Forms.GoogleMaps (not served here): where the map's camera looks, and the
// moves that change it.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public sealed class CameraPosition
    {
        public CameraPosition(Position target, double zoom, double bearing = 0)
        {
            Target = target;
            Zoom = zoom;
            Bearing = bearing;
        }

        public Position Target { get; }

        public double Zoom { get; }

        /// <summary>Degrees clockwise from north.</summary>
        public double Bearing { get; }
    }

    /// <summary>A camera move: from the current camera to the new one.</summary>
    public sealed class CameraUpdate
    {
        private readonly Func<CameraPosition, CameraPosition> _apply;

        internal CameraUpdate(Func<CameraPosition, CameraPosition> apply) => _apply = apply;

        internal CameraPosition Apply(CameraPosition current) => _apply(current);
    }

    public static class CameraUpdateFactory
    {
        /// <summary>Centres on position; zoom and bearing stay.</summary>
        public static CameraUpdate NewPosition(Position position) =>
            new CameraUpdate(current => new CameraPosition(position, current.Zoom, current.Bearing));

        /// <summary>Centres on position at zoom; bearing stays.</summary>
        public static CameraUpdate NewPositionZoom(Position position, double zoom) =>
            new CameraUpdate(current => new CameraPosition(position, zoom, current.Bearing));

        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) =>
            new CameraUpdate(_ => cameraPosition);
    }
}
