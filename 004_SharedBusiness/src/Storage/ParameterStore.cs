using System.Collections.Generic;
using Shared.Business.Storage.Constant;

namespace Shared.Business.Storage
{
    /// <summary>Values one step hands to the next (each read once, by Take).</summary>
    public static class ParameterStore
    {
        private static readonly Dictionary<ParameterStoreKey, object> Values = new Dictionary<ParameterStoreKey, object>();

        public static void Set(ParameterStoreKey key, object value) => Values[key] = value;

        /// <summary>The value under the key (null: none), which is forgotten.</summary>
        public static object Take(ParameterStoreKey key) => Values.Remove(key, out var value) ? value : null;
    }
}
