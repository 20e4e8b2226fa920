/*
 * Legacy GNSS status strategy built on the GpsStatus listener, used on Android versions the newer
 * callbacks do not cover. It turns GPS events into FuseLocationStatus values for FuseLocationImpl
 * and answers location-on checks from provider states.
 */
using System.Threading.Tasks;
using Android.Locations;
using Java.Lang;
using Shared.Core.JLocation;
using GpsEvent = Android.Locations.GpsEvent;

namespace Shared.Core.Droid.FuseLocation
{
    public class GnssStatusCallback : Java.Lang.Object, GpsStatus.IListener, IGpsStatus
    {
        FuseLocationImpl LocationImpl { get; }
        /// <summary>
        /// Starts at Stopped, so a first Stopped event is swallowed.
        /// </summary>
        public Android.Locations.GpsEvent State { get; private set; } = GpsEvent.Stopped;

        public GnssStatusCallback(FuseLocationImpl locationImpl)
        {
            LocationImpl = locationImpl;
        }
        public void OnGpsStatusChanged(GpsEvent e)
        {
            // Only repeats of the same raw event are suppressed. Started followed by
            // SatelliteStatus both map to Available, yet each one raises a notification.
            if (State == e)
            {
                return;
            }

            State = e;
            var newState = e == GpsEvent.Stopped ? FuseLocationStatus.NotAvailable : FuseLocationStatus.Available;
            LocationImpl?.OnGpsStatusChanged(newState);
        }

        public void RegisterGnssStatusCallback(LocationManager locationManager)
        {
            locationManager?.AddGpsStatusListener(this);
        }

        public void UnregisterGnssStatusCallback(LocationManager locationManager)
        {
            locationManager.RemoveGpsStatusListener(this);
        }

        public Task<bool> EnableGps(LocationManager locationManager)
        {
            return EnableGpsLtP(locationManager);
        }

        /// <summary>
        /// Shared with GnssStatusCallbackGte27 below Pie. Returns true when either the GPS or the
        /// network provider is on, and false for a null manager.
        /// </summary>
        public static Task<bool> EnableGpsLtP(LocationManager locationManager)
        {
            if (locationManager == null)
            {
                return Task.FromResult(false);
            }

            var isGpsEnabled = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
            var isNetworkEnabled = locationManager.IsProviderEnabled(LocationManager.NetworkProvider);
            return Task.FromResult(isGpsEnabled || isNetworkEnabled);
        }
    }
}
