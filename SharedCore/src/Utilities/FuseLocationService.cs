using System;
using System.Threading.Tasks;
using Shared.Core.JLocation;
using Xamarin.Forms;
using Location = Xamarin.Essentials.Location;

namespace Shared.Core.Utilities
{
    /// <summary>
    /// The phone's fused location (IFuseLocation, registered by the platform project): location-setting
    /// checks and single location reads. Every fix the location client reports while this service
    /// listens is remembered as the last fix.
    /// </summary>
    public static class FuseLocationService
    {
        /// <summary>Update interval asked for when a read has to start location updates.</summary>
        private const int UpdateTimeMilliseconds = 10000;

        private static readonly TimeSpan ShortWait = TimeSpan.FromSeconds(3);
        private static readonly TimeSpan LongWait = TimeSpan.FromSeconds(15);
        private static volatile Location _lastLocation;

        /// <summary>Whether location (GPS) is on; false without a location client.</summary>
        /// <summary>The phone's location client (null when none is registered).</summary>
        public static IFuseLocation Current => Fuse;

        public static Task<bool> EnableGps() => Fuse?.EnableGps() ?? Task.FromResult(false);

        /// <summary>Opens the phone's location settings screen.</summary>
        public static bool OpenLocationSettings() => Fuse?.OpenLocationSettings() ?? false;

        /// <summary>The last fix, else the first fix within a few seconds; null when there is none.</summary>
        public static Task<Location> GetLocationAsync() => GetLocation(ShortWait);

        /// <summary>The last fix, else the first fix within a longer wait; never null: (0, 0) when no fix came.</summary>
        public static async Task<Location> GetLocationWaitingAsync() => await GetLocation(LongWait) ?? new Location(0, 0);

        private static IFuseLocation Fuse
        {
            get
            {
                var fuse = DependencyService.Get<IFuseLocation>();
                if (fuse != null)
                {
                    // LocationChanged is a settable delegate that others may replace; re-attach.
                    fuse.LocationChanged -= Remember;
                    fuse.LocationChanged += Remember;
                }

                return fuse;
            }
        }

        private static void Remember(IFuseLocation fuse, Location location)
        {
            if (location != null) _lastLocation = location;
        }

        private static async Task<Location> GetLocation(TimeSpan wait)
        {
            var fuse = Fuse;
            if (_lastLocation != null || fuse == null) return _lastLocation;
            // Starting updates with location off would ask the user to turn it on; just report none.
            if (!await fuse.EnableGps()) return _lastLocation;

            var first = new TaskCompletionSource<Location>(TaskCreationOptions.RunContinuationsAsynchronously);
            Action<IFuseLocation, Location> handler = (sender, location) =>
            {
                if (location != null) first.TrySetResult(location);
            };
            fuse.LocationChanged += handler;
            try
            {
                fuse.StartLocationUpdates(UpdateTimeMilliseconds);
                var done = await Task.WhenAny(first.Task, Task.Delay(wait));
                return done == first.Task ? first.Task.Result : _lastLocation;
            }
            finally
            {
                fuse.LocationChanged -= handler;
            }
        }
    }
}
