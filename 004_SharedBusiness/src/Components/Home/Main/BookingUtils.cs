using Shared.Business.Storage.Bo;

namespace Shared.Business.Components.Home.Main
{
    public static class BookingUtils
    {
        /// <summary>The "all vehicle types" entry of a route (vehicle id 0), not a real type.</summary>
        public static bool IsAll(VehicleType vehicleType)
        {
            return vehicleType != null && vehicleType.VehicleId == 0;
        }
    }
}
