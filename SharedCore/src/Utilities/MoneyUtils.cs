/*
 * Formats whole VND amounts as comma-grouped text; the int form widens to long.
 */
using System.Globalization;

namespace Shared.Core.Utilities
{
    public static class MoneyUtils
    {
        /// <summary>The money in VND as shown ("45,000 VND").</summary>
        public static string FormatMoney(this int money) => FormatVndMoney(money);

        /// <summary>
        /// Invariant culture keeps the commas whatever the phone's language; -1500 gives "-1,500
        /// VND".
        /// </summary>
        public static string FormatVndMoney(this long money) => money.ToString("#,0", CultureInfo.InvariantCulture) + " VND";
    }
}
