// Stand-in for Xamarin.Essentials.Connectivity: the phone stand-in's network state.
using Android.App;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public static class Connectivity
    {
        /// <summary>
        /// Gives only Internet or None here, whereas Essentials can also report Local and
        /// ConstrainedInternet.
        /// </summary>
        public static NetworkAccess NetworkAccess => AndroidDevice.NetworkAvailable ? NetworkAccess.Internet : NetworkAccess.None;
    }
}
