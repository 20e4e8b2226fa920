using System.Threading.Tasks;
using Shared.Core.Dependency;
using Xamarin.Forms;

namespace Shared.Core.Utilities
{
    /// <summary>
    /// The phone's helper (INativeHelper, registered by the platform project) and the shortcuts the
    /// app uses over it.
    /// </summary>
    public static class NativeHelperService
    {
        public static INativeHelper Current => DependencyService.Get<INativeHelper>();

        /// <summary>Opens this app's page in the store.</summary>
        public static void OpenAppStore() => Current?.OpenAppStore(Xamarin.Essentials.AppInfo.PackageName);

        /// <summary>Closes the app's screen (finishes the current activity).</summary>
        public static void StopApp() => Current?.FinishActivity();

        /// <summary>Whether the app may use the location while in use (background location not needed).</summary>
        public static Task<bool> IsLocationPermissions() => Current?.IsLocationPermissions(false) ?? Task.FromResult(false);
    }
}
