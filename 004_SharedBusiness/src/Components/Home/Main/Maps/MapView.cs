using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Shared.Business.Components.Home.Main.Maps
{
    /// <summary>What hears the map's camera stops (the booking fragment's pickup marker).</summary>
    public interface ICameraIdledEvent
    {
        void CameraIdled(CameraPosition position);
    }

    /// <summary>The booking page's map, with the manager that draws on it and moves its camera.</summary>
    public class MapView : Map
    {
        public MapView()
        {
            MapManager = new MapManager(this);
        }

        public MapManager MapManager { get; }

        /// <summary>Where the map first shows, and at which zoom.</summary>
        public static readonly BindableProperty InitialPositionProperty =
            BindableProperty.Create(nameof(InitialPosition), typeof(Position), typeof(MapView), default(Position));

        public Position InitialPosition
        {
            get => (Position)GetValue(InitialPositionProperty);
            set => SetValue(InitialPositionProperty, value);
        }

        public double InitialZoom { get; set; }
    }
}
