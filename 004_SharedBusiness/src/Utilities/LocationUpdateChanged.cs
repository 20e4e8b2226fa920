using System.Threading.Tasks;
using Shared.Business.Storage;
using Shared.Core.JLocation;
using Shared.Core.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Location = Xamarin.Essentials.Location;

namespace Shared.Business.Utilities
{
    /// <summary>Keeps SessionStore.CurrentLocation current from the phone's location updates.</summary>
    public static class LocationUpdateChanged
    {
        /// <summary>Update interval asked of the location client.</summary>
        private const int UpdateTimeMilliseconds = 5000;

        /// <summary>
        /// When location (GPS) is on, starts location updates and follows each fix; with location
        /// off (or no location client) nothing starts. Calling it again does not add a second listener.
        /// </summary>
        public static async Task StartLocationUpdateWhenEnableGps()
        {
            if (!await FuseLocationService.EnableGps()) return;
            var fuse = DependencyService.Get<IFuseLocation>();
            if (fuse == null) return;
            // LocationChanged is a settable delegate that others share; re-attach rather than replace.
            fuse.LocationChanged -= OnLocationChanged;
            fuse.LocationChanged += OnLocationChanged;
            fuse.StartLocationUpdates(UpdateTimeMilliseconds);
        }

        private static void OnLocationChanged(IFuseLocation fuse, Location location)
        {
            if (location == null) return;
            SessionStore.CurrentLocation = new Position(location.Latitude, location.Longitude);
        }
    }
}
