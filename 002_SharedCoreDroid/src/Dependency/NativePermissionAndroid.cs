/*
 * Answers runtime-permission checks for shared code by asking the app context whether each
 * permission is granted. Requests are passed on to PermissionHelper together with the current
 * activity. RequestAsync goes through Xamarin.Essentials only for the media-images permission.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using Shared.Core.Dependency;
using Xamarin.Essentials;
using Application = Android.App.Application;
using Debug = System.Diagnostics.Debug;
using Permission = Shared.Core.Dependency.Permission;
using Permissions = Xamarin.Essentials.Permissions;
using GooglePermission = Android.Manifest.Permission;
using PermissionState = Shared.Core.Dependency.PermissionState;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.Dependency.NativePermissionAndroid))]

namespace Shared.Core.Droid.Dependency
{
    public class NativePermissionAndroid : INativePermission
    {
        private static Context AppContext => Platform.AppContext;

        public bool CheckStatus(string permission)
        {
            // Before Marshmallow, permissions are granted at install time, so the check reports
            // true.
            return !AndroidVersion.Marshmallow || AppContext.CheckSelfPermission(permission) == Android.Content.PM.Permission.Granted;
        }

        public bool CheckStatus(IReadOnlyCollection<string> permissions)
        {
            // A null or empty list also counts as granted. Otherwise, one missing grant makes the
            // result false.
            if (!AndroidVersion.Marshmallow || permissions == null || permissions.Count == 0)
            {
                return true;
            }

            return permissions.All(permission => AppContext.CheckSelfPermission(permission) == Android.Content.PM.Permission.Granted);
        }

        public void Request(string[] permissions, Action<PermissionState> callback, int requestAppSetting)
        {
            // The current activity must be a BaseActivity, or the cast throws.
            new PermissionHelper()
                .CheckPermissions((BaseActivity)Platform.CurrentActivity, permissions, callback, requestAppSetting);
        }

        /// <summary>
        /// Essentials permission type that declares media-images read access as a runtime
        /// permission.
        /// </summary>
        public class ReadMediaImages : Permissions.BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions => new List<(string androidPermission, bool isRuntime)>
            {
                (GooglePermission.ReadMediaImages, true)
            }.ToArray<(string androidPermission, bool isRuntime)>();
        }
        public async Task<Xamarin.Essentials.PermissionStatus> RequestAsync(string permission)
        {
            // Any other permission string returns Granted without asking the user. For example,
            // passing the camera permission yields Granted.
            if (permission == GooglePermission.ReadMediaImages)
            {
                return await new ReadMediaImages().RequestAsync();
            }
            return Xamarin.Essentials.PermissionStatus.Granted;
        }
    }
}
