using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Shared.Core.Extender
{
    public static class ObjectExtender
    {
        /// <summary>The object as T, or null when it is not one.</summary>
        public static T CastObject<T>(this object value) where T : class => value as T;

        /// <summary>string.Format with the format as the receiver.</summary>
        public static string Formats(this string format, params object[] args) => string.Format(format, args);

        /// <summary>The text with its first letter in upper case.</summary>
        public static string CapitalizeFirstChar(this string text) =>
            string.IsNullOrEmpty(text) ? text : char.ToUpper(text[0], CultureInfo.CurrentCulture) + text.Substring(1);

        /// <summary>The value as a float (the wire and the stored addresses keep degrees as floats).</summary>
        public static float Float(this double value) => (float)value;

        /// <summary>Runs the action on the object and returns it (for setting up a view inline).</summary>
        public static T Apply<T>(this T value, System.Action<T> action)
        {
            action(value);
            return value;
        }

        /// <summary>True when the sequence is null or has no items.</summary>
        public static bool IsEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();

        /// <summary>True when the sequence is null or has no items.</summary>
        public static bool Empty<T>(this IEnumerable<T> items) => items.IsEmpty();
    }
}
