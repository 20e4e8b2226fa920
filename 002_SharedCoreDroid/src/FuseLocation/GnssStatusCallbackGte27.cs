/*
 * GNSS status strategy built on GnssStatus.Callback. Start and stop events become Enabled and
 * NotAvailable for FuseLocationImpl, with repeats suppressed. Registration and location-on checks
 * are virtual so that GnssStatusCallbackGte30 can change them.
 */
using System.Threading.Tasks;
using Android.Locations;
using Shared.Core.JLocation;

namespace Shared.Core.Droid.FuseLocation
{
    /// <summary>
    /// Is using GnssStatus Android Api 24 on Android 7.0
    /// </summary>
    public class GnssStatusCallbackGte27 : GnssStatus.Callback, IGpsStatus
    {
        /// <summary>
        /// Holds the last reported status; a repeat of it raises nothing.
        /// </summary>
        public FuseLocationStatus State { get; private set; }
        protected FuseLocationImpl LocationImpl { get; }

        public GnssStatusCallbackGte27(FuseLocationImpl locationImpl)
        {
            LocationImpl = locationImpl;
        }

        public override void OnStarted()
        {
            if (State == FuseLocationStatus.Enabled)
            {
                return;
            }

            // Started maps to Enabled here, where the legacy strategy reports Available.
            State = FuseLocationStatus.Enabled;
            LocationImpl?.OnGpsStatusChanged(State);
        }

        public override void OnStopped()
        {
            if (State == FuseLocationStatus.NotAvailable)
            {
                return;
            }

            State = FuseLocationStatus.NotAvailable;
            LocationImpl?.OnGpsStatusChanged(State);
        }

        public virtual void RegisterGnssStatusCallback(LocationManager locationManager)
        {
            // With a null manager, nothing is registered.
            locationManager?.RegisterGnssStatusCallback(this);
        }

        public virtual void UnregisterGnssStatusCallback(LocationManager locationManager)
        {
            locationManager?.UnregisterGnssStatusCallback(this);
        }

        /// <summary>
        /// Pie and later ask LocationManager.IsLocationEnabled, the single location switch. Earlier
        /// versions check the GPS and network providers.
        /// </summary>
        public virtual Task<bool> EnableGps(LocationManager locationManager)
        {
            if (!AndroidVersion.Pie)
            {
                return GnssStatusCallback.EnableGpsLtP(locationManager);
            }

            return EnableGpsGteP(locationManager);
        }

        protected Task<bool> EnableGpsGteP(LocationManager locationManager)
        {
            // A null manager counts as location off.
            if (locationManager == null)
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(locationManager.IsLocationEnabled);
        }
    }
}
