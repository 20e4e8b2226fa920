using System.Collections.Generic;

namespace Shared.Core.Extender
{
    public static class DictionaryExtender
    {
        /// <summary>The value under the key, or the default value when the key is missing (or null).</summary>
        public static TValue TryGet<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
            key != null && dictionary.TryGetValue(key, out var value) ? value : default;

        /// <summary>Adds the value under the key, or replaces the one there.</summary>
        public static void Put<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value) => dictionary[key] = value;
    }
}
