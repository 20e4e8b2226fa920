using System.Threading.Tasks;

namespace Shared.Business.Components.Home.Main.Maps
{
    /// <summary>The map markers of the vehicles.</summary>
    public static class VehicleMarkerProcess
    {
        /// <summary>
        /// Prepares the marker icons of this launch's vehicle types; the map that draws them is the
        /// booking job's, so there is nothing to prepare yet.
        /// </summary>
        public static Task InitMarkerResource() => Task.CompletedTask;
    }
}
