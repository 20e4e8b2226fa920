using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Business.Storage.Preference;
using Shared.Connect.Http;
using Shared.Core;
using Shared.Core.Log;
using Shared.Core.Utilities;

namespace Shared.Business.Utilities
{
    public static class UiUtils
    {
        /// <summary>
        /// The address as one line: the place name, "house number street", ward, district and city,
        /// blank parts left out, joined by ", " (empty when every part is blank).
        /// </summary>
        public static string GetAddress(this BaAddressSerialize address)
        {
            if (address == null) return string.Empty;
            var street = string.Join(" ", new[] {address.HouseNumber, address.Street}
                .Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
            var parts = new List<string> {address.Name, street, address.Ward, address.District, address.City}
                .Where(p => !string.IsNullOrWhiteSpace(p))
                .Select(p => p.Trim())
                .ToList();
            // A place named after its street address would be said twice.
            if (parts.Count > 1 && parts[0] == street) parts.RemoveAt(0);
            return string.Join(", ", parts);
        }

        /// <summary>The place picked as one line: its name, then its address (when they differ).</summary>
        public static string UpdateAddress(Shared.Connect.Model.Address address)
        {
            if (address == null) return string.Empty;
            return string.IsNullOrWhiteSpace(address.Name) || address.FormattedAddress?.StartsWith(address.Name) == true
                ? address.FormattedAddress : address.Name + ", " + address.FormattedAddress;
        }

        /// <summary>A discount as shown: "10%" for a percent, else the money ("20,000 VND").</summary>
        public static string FormatMoneyByType(int money, Shared.Connect.Constant.PromoteType type) =>
            type == Shared.Connect.Constant.PromoteType.Percent ? money + "%" : string.Format(Resources.Strings.BookCarinfoPriceOpenDetail, Utils.FormatNumber(money));

        /// <summary>A time left (ms) as days, else hours ("3 days left").</summary>
        public static string ConvertLongToHourDay(this long milliseconds, Languages.Language language)
        {
            var left = TimeSpan.FromMilliseconds(Math.Max(0, milliseconds));
            return left.TotalDays >= 1 ? string.Format(Resources.Strings.DaysLeft, (int)left.TotalDays) : string.Format(Resources.Strings.HoursLeft, (int)Math.Ceiling(left.TotalHours));
        }

        /// <summary>How long ago the day was: today, yesterday or N days ago (empty when unknown).</summary>
        public static string GetDateStringByPast(DateTimeOffset? date)
        {
            if (date == null) return string.Empty;
            var days = (DateTimeOffset.Now.Date - date.Value.ToLocalTime().Date).Days;
            return days <= 0 ? Resources.Strings.DateToday : days == 1 ? Resources.Strings.DateYesterday : string.Format(Resources.Strings.DateDaysAgo, days);
        }

        /// <summary>
        /// Reports the app's version. The backend has no call for it, so it goes to the log.
        /// </summary>
        public static void SendVersionApp()
        {
            Logger.WriteFile("Version app",
                $"{Xamarin.Essentials.AppInfo.PackageName} {Xamarin.Essentials.AppInfo.VersionString} " +
                $"({Xamarin.Essentials.AppInfo.BuildString}) Android");
        }

        /// <summary>
        /// Reports the push token (this launch's, else the one kept from an earlier launch) and
        /// keeps it in SharedCache. The backend has no call for it, so it goes to the log.
        /// </summary>
        public static void UpdateToken()
        {
            var token = CoreStore.Current.TokenFirebase;
            if (string.IsNullOrWhiteSpace(token)) token = SharedCache.TokenKeyFirebase;
            if (string.IsNullOrWhiteSpace(token))
            {
                Logger.WriteFile("Update token", "no push token");
                return;
            }

            SharedCache.TokenKeyFirebase = token;
            Logger.WriteFile("Update token", token);
        }

        /// <summary>Starts the app's activity again (a fresh start of the app).</summary>
        public static void RestartApp()
        {
            NativeHelperService.Current?.RestartActivity();
        }
    }
}
