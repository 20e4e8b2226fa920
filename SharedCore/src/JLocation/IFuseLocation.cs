using System;
using System.Threading.Tasks;
using Shared.Core.Constant;
using Xamarin.Essentials;

namespace Shared.Core.JLocation
{
    /// <summary>The phone's location: location-setting checks, permissions and a stream of fixes.</summary>
    public interface IFuseLocation
    {
        Action<FuseLocationStatus> GpsStatusChanged { get; set; }

        Action<IFuseLocation, Location> LocationChanged { get; set; }

        Action<IFuseLocation, FuseLocationError> LocationError { get; set; }

        FuseLocationStatus ClientStatus { get; set; }

        /// <summary>Whether location is on (it does not switch it on).</summary>
        Task<bool> EnableGps();

        bool OpenLocationSettings();

        Task<bool> IsAccessFineLocationPermission();

        Task<bool> IsLocationWhenInUse();

        Task<bool> IsLocationBackgroundPermissions();

        LocationMode GetLocationMode();

        void StartLocationUpdates(int updateTime);

        void StopLocationUpdates();
    }

    public enum FuseLocationStatus
    {
        NotAvailable = 0,
        Available = 1,
        Enabled = 2
    }

    public enum FuseLocationError
    {
        NotNetworkLocation = 0
    }
}
