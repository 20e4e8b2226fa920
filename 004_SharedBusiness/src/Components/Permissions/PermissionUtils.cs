/*
 * Checks and requests the app's location permission. IsLocationPermission asks the native helper
 * service. RequestPermissionLocation uses the cross-platform permissions plugin and prompts only
 * when the when-in-use status is not already granted.
 */
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Shared.Core.Dependency;
using Shared.Core.Utilities;

namespace Shared.Business.Components.Permissions
{
    public static class PermissionUtils
    {
    #region Utils
        public static string[] GetLocationPermissions()
        {
            return new string[] {"android.permission.ACCESS_FINE_LOCATION"};
        }
        #endregion
        #region Location
        public static async Task<bool> IsLocationPermission()
        {
            return await NativeHelperService.IsLocationPermissions();
        }
        
        public static async Task<bool> RequestPermissionLocation()
        {
            try
            {
                var permission = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationWhenInUsePermission>();
                // Any status other than Granted leads to the prompt; the check reads when-in-use
                // while the request asks for always.
                if (permission != PermissionStatus.Granted)
                {
                    permission = await CrossPermissions.Current.RequestPermissionAsync<LocationAlwaysPermission>();
                }

                return permission == PermissionStatus.Granted;
            }
            catch (System.Exception)
            {
                // Any exception from the plugin is reported as not granted.
                return false;
            }
        }
        #endregion

    }

}
