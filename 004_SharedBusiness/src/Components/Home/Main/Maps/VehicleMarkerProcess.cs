using System.Collections.Generic;
using System.Threading.Tasks;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;

namespace Shared.Business.Components.Home.Main.Maps
{
    /// <summary>The map marker icon of each vehicle type of this launch.</summary>
    public static class VehicleMarkerProcess
    {
        private const string CarMarker = "ic_marker_car.png";
        private const string MotorBikeMarker = "ic_marker_motorbike.png";

        private static readonly Dictionary<int, string> Icons = new Dictionary<int, string>();

        /// <summary>The icon source name by VehicleId, as InitMarkerResource last prepared it.</summary>
        public static IReadOnlyDictionary<int, string> MarkerIcons => Icons;

        /// <summary>
        /// Prepares the icons for SessionStore.Current.VehicleTypes: the type's own image when it
        /// has one, else the motorbike marker for one seat and the car marker otherwise.
        /// </summary>
        public static Task InitMarkerResource()
        {
            lock (Icons)
            {
                Icons.Clear();
                foreach (var vehicleType in SessionStore.Current?.VehicleTypes ?? new List<VehicleType>())
                {
                    if (vehicleType == null) continue;
                    Icons[vehicleType.VehicleId] = !string.IsNullOrWhiteSpace(vehicleType.ImageLink)
                        ? vehicleType.ImageLink
                        : vehicleType.Seat == 1 ? MotorBikeMarker : CarMarker;
                }
            }

            return Task.CompletedTask;
        }
    }
}
