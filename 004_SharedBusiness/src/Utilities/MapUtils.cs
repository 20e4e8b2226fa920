using System;

namespace Shared.Business.Utilities
{
    public static class MapUtils
    {
        /// <summary>Points closer than this, in metres, count as the same place.</summary>
        private const double SamePlaceMetres = 10;

        /// <summary>The two points are the same place (within SamePlaceMetres).</summary>
        public static bool IsBetweenLatlng(double lat1, double lng1, double lat2, double lng2)
        {
            return Distance(lat1, lng1, lat2, lng2) < SamePlaceMetres;
        }

        /// <summary>The great-circle distance between two points, in metres.</summary>
        public static double Distance(double lat1, double lng1, double lat2, double lng2)
        {
            double Rad(double degrees) => degrees * Math.PI / 180;
            var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) +
                    Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
            return 6371000 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
