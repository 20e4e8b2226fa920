using System;

namespace Shared.Core.Binary
{
    public static class BitUtils
    {
        /// <summary>Every bit of flag is set in value (false for a flag with no bits).</summary>
        public static bool IsEnable(Enum flag, int value)
        {
            var bits = Convert.ToInt64(flag);
            return bits != 0 && (value & bits) == bits;
        }
    }
}
