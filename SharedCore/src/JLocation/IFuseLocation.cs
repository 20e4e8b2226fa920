using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Shared.Core.JLocation
{
    /// <summary>The phone's location: location-setting checks and a stream of fixes.</summary>
    public interface IFuseLocation
    {
        Action<IFuseLocation, Location> LocationChanged { get; set; }

        /// <summary>Whether location is on (it does not switch it on).</summary>
        Task<bool> EnableGps();

        bool OpenLocationSettings();

        void StartLocationUpdates(int updateTime);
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
