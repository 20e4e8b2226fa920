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

        private Pin _startPin;
        private Pin _endPin;

        /// <summary>The pickup's pin (labelled Pickup), in place of the one before.</summary>
        public void DrawStartMarker(Position position)
        {
            RemoveMarker(_startPin);
            _startPin = new Pin { Label = Resources.Strings.BookAddressFrom, Position = position, Icon = CreateIcon(Core.Resources.Images.IcMarkerStart) };
            DrawMarker(_startPin);
        }

        /// <summary>The destination's pin (labelled with the place's name, else Destination), in place of the one before.</summary>
        public void DrawEndMarker(Models.BaAddress address, string name, string marker)
        {
            RemoveMarker(_endPin);
            if (address == null) return;
            _endPin = new Pin
            {
                Label = string.IsNullOrWhiteSpace(name) ? Resources.Strings.BookAddressTo : name,
                Position = new Position(address.Lat, address.Lng),
                Icon = CreateIcon(marker ?? Core.Resources.Images.IcMarkerEnd)
            };
            DrawMarker(_endPin);
        }

        /// <summary>The route: a Google-encoded polyline drawn over the map (in place of the one before).</summary>
        public void DrawPolyline(string encoded)
        {
            MapView.Polylines.Clear();
            var line = new Polyline { StrokeColor = Core.Resources.Colors.Primary, StrokeWidth = 5 };
            int index = 0, lat = 0, lng = 0;
            int Next()
            {
                int result = 0, shift = 0, b;
                do
                {
                    b = encoded[index++] - 63;
                    result |= (b & 0x1f) << shift;
                    shift += 5;
                } while (b >= 0x20);
                return (result & 1) != 0 ? ~(result >> 1) : result >> 1;
            }

            while (index < (encoded?.Length ?? 0))
            {
                lat += Next();
                lng += Next();
                line.Positions.Add(new Position(lat / 1e5, lng / 1e5));
            }

            if (line.Positions.Count > 1) MapView.Polylines.Add(line);
        }

        /// <summary>Takes every pin and line off the map.</summary>
        public void Clear()
        {
            MapView.Pins.Clear();
            MapView.Polylines.Clear();
            _startPin = _endPin = null;
        }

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
