using System.Diagnostics;
using System.Text.RegularExpressions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Shared.Business
{
    /// <summary>
    /// Small checks the pages and view models share.
    /// </summary>
    public static class Utils
    {
        public static bool Android => Device.RuntimePlatform == Device.Android;

        public static bool iOS => Device.RuntimePlatform == Device.iOS;

        /// <summary>The image link, else the fallback when it is blank.</summary>
        public static string GetImageValid(string image, string fallback) => string.IsNullOrWhiteSpace(image) ? fallback : image;

        /// <summary>(0, 0): the app's mark for "no location known".</summary>
        public static bool IsOrigin(double lat, double lng) => lat == 0 && lng == 0;

        /// <summary>True in a debug build of the app.</summary>
        public static bool IsDebug()
        {
#if DEBUG
            return true;
#else
            return Debugger.IsAttached;
#endif
        }

        public static bool IsNetConnected() => Connectivity.NetworkAccess == NetworkAccess.Internet;

        /// <summary>A Vietnamese mobile number: 0 and 9 more digits, or +84 and 9 digits.</summary>
        public static bool IsVnPhoneNumber(string phone) => Regex.IsMatch(phone ?? "", @"^(0|\+84)\d{9}$");

        public static bool IsEmail(string email) => Regex.IsMatch(email ?? "", @"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        /// <summary>The screen's width in device-independent units.</summary>
        public static int DeviceWidth => (int)(DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density);

        /// <summary>A whole number with thousands separators: 12000 → "12,000".</summary>
        public static string FormatNumber(double number) => number.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>Comparison for an ascending sort.</summary>
        public static int Increase(int a, int b) => a.CompareTo(b);
    }
}
