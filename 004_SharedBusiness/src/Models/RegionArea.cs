using System.Collections.Generic;
using Shared.Business.Storage.Bo;

namespace Shared.Business.Models
{
    /// <summary>
    /// A service area built at start from a synced landmark: its routes (each with its own vehicle
    /// types, ordered by RouteOrder) and the company of its first route (null when unknown).
    /// </summary>
    public class RegionArea
    {
        public RegionArea(Landmark landmark)
        {
            Landmark = landmark;
        }

        public Landmark Landmark { get; }

        public List<Route> Routes { get; set; } = new List<Route>();

        public Company Company { get; set; }
    }
}
