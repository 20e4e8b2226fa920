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
            return position.Latitude == 0 && position.Longitude == 0;
        }

        /// <summary>The value as a float (the wire and the stored addresses keep degrees as floats).</summary>
        public static float Float(this double value)
        {
            return (float) value;
        }

        /// <summary>Adds the value under the key, or replaces the one there.</summary>
        public static void Put<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }

        /// <summary>True when the sequence is null or has no items.</summary>
        public static bool Empty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }
    }
}
