using Xamarin.Forms.GoogleMaps;

namespace Shared.Business.Components.Home.Main.Maps
{
    /// <summary>The booking page's map, with the manager that draws on it and moves its camera.</summary>
    public class MapView : Map
    {
        public MapView()
        {
            MapManager = new MapManager(this);
        }

        public MapManager MapManager { get; }
    }
}
