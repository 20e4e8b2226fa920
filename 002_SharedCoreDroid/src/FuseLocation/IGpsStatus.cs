/*
 * Contract that FuseLocationImpl picks by Android version to register GNSS status callbacks and
 * report whether location is on.
 */
using System.Threading.Tasks;
using Android.Locations;

namespace Shared.Core.Droid.FuseLocation
{
    public interface IGpsStatus
    {
        void RegisterGnssStatusCallback(LocationManager locationManager);
        void UnregisterGnssStatusCallback(LocationManager locationManager);

        Task<bool> EnableGps(LocationManager locationManager);
    }
}
