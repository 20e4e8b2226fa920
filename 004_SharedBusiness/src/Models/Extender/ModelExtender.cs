/*
 * Gives map positions and device locations the same check, treating exactly (0, 0) as an unknown
 * point.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.GoogleMaps;

namespace Shared.Business.Models.Extender
{
    public static class ModelExtender
    {
        /// <summary>(0, 0): the app's mark for "no location known".</summary>
        public static bool IsOrigin(this Position position)
        {
            // The comparison is exact, so a point even slightly off zero counts as known.
            return position.Latitude == 0 && position.Longitude == 0;
        }

        /// <summary>(0, 0): no fix.</summary>
        public static bool IsOrigin(this Xamarin.Essentials.Location location)
        {
            return location.Latitude == 0 && location.Longitude == 0;
        }
    }
}
