using System;

namespace Shared.Core.Extender
{
    public static class DateTimeExtender
    {
        /// <summary>Seconds since 1970 (UTC) of the time.</summary>
        public static long CurrentSeconds(this DateTime time) => new DateTimeOffset(time).ToUnixTimeSeconds();

        /// <summary>The local time of the seconds since 1970.</summary>
        public static DateTime Second2DateTime(this long seconds) => DateTimeOffset.FromUnixTimeSeconds(seconds).LocalDateTime;

        public static bool IsDefault(this DateTime time) => time == default;

        /// <summary>The local day and time of the milliseconds since 1970 ("31/12/2024 14:05").</summary>
        public static string ConvertLongToDayHour(this long milliseconds) =>
            DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).LocalDateTime.ToString("dd/MM/yyyy HH:mm");

        /// <summary>The local day of the milliseconds since 1970 ("31/12/2024").</summary>
        public static string ConvertLongToDay(this long milliseconds) =>
            DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).LocalDateTime.ToString("dd/MM/yyyy");
    }
}
