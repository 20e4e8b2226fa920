using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Shared.Business.Components.Home.Main.Maps
{
    /// <summary>Draws the booking's markers on the map and moves its camera.</summary>
    public class MapManager
    {
        private const double StreetZoom = 16;

        public MapManager(MapView mapView)
        {
            MapView = mapView;
        }

        public MapView MapView { get; }

        public void MoveCenterCamera(Position position)
        {
            MapView.MoveCamera(CameraUpdateFactory.NewPositionZoom(position, StreetZoom));
        }

        /// <summary>Centres the map on the point at street zoom.</summary>
        public void MoveCameraToMyLocation(double lat, double lng)
        {
            MoveCenterCamera(new Position(lat, lng));
        }

        public Task MoveCameraAsync(Position position)
        {
            return MapView.AnimateCamera(CameraUpdateFactory.NewPosition(position));
        }

        /// <summary>Turns the map north up, centred on the point.</summary>
        public Task BearCamera(double lat, double lng)
        {
            return MapView.AnimateCamera(CameraUpdateFactory.NewCameraPosition(new CameraPosition(new Position(lat, lng), MapView.CameraPosition.Zoom)));
        }

        public void DrawMarker(Pin pin)
        {
            MapView.Pins.Add(pin);
        }

        public void RemoveMarker(Pin pin)
        {
            if (pin != null) MapView.Pins.Remove(pin);
        }

        public BitmapDescriptor CreateIcon(string image)
        {
            return BitmapDescriptorFactory.FromBundle(image);
        }

        /// <summary>Keeps the map's content clear of the views over its edges.</summary>
        public void SetPaddingMap(Thickness padding)
        {
            MapView.Padding = padding;
        }
    }
}
