/*
 * Strategy for Android R and later that registers GNSS callbacks on the current activity's main
 * executor.
 */
using System.Threading.Tasks;
using Android.Locations;

namespace Shared.Core.Droid.FuseLocation
{
    public class GnssStatusCallbackGte30 : GnssStatusCallbackGte27
    {
        public GnssStatusCallbackGte30(FuseLocationImpl locationImpl) : base(locationImpl)
        {
        }

        public override void RegisterGnssStatusCallback(LocationManager locationManager)
        {
            // Registration is skipped when either the executor or the manager is missing.
            if (FuseLocationImpl.Activity.MainExecutor != null && locationManager != null)
            {
                locationManager.RegisterGnssStatusCallback(FuseLocationImpl.Activity.MainExecutor, this);
            }
        }

        public override Task<bool> EnableGps(LocationManager locationManager)
        {
            // Always uses IsLocationEnabled, which these versions provide.
            return EnableGpsGteP(locationManager);
        }
    }
}
