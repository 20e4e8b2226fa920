using System.Diagnostics;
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

        /// <summary>Comparison for an ascending sort.</summary>
        public static int Increase(int a, int b) => a.CompareTo(b);
    }
}
