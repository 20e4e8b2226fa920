using System.Threading.Tasks;

namespace Shared.Business.Components.Home.Main.Maps
{
    /// <summary>The map markers of the vehicles.</summary>
    public static class VehicleMarkerProcess
    {
        /// <summary>
        /// Prepares the marker icons of this launch's vehicle types; nothing draws them, so there is
        /// nothing to prepare.
        /// </summary>
        public static Task InitMarkerResource() => Task.CompletedTask;
    }
}
