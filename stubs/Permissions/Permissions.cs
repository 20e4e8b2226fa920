// Stand-in for the Plugin.Permissions package (not served here): checks and requests of runtime
// permissions, answered by the phone stand-in (Android.App.AndroidDevice).
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus
    {
        Denied,
        Disabled,
        Granted,
        Restricted,
        Unknown
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation
    {
        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new() =>
            new T().CheckPermissionStatusAsync();

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new() =>
            new T().RequestPermissionAsync();
    }

    /// <summary>A permission of the app: the Android runtime permissions it stands for.</summary>
    public abstract class BasePermission
    {
        /// <summary>Request code of the permission dialogs this plugin opens.</summary>
        private const int RequestCode = 24;

        protected abstract string[] AndroidPermissions { get; }

        /// <summary>Granted when the phone holds every one of the permissions, else Denied.</summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync() => Task.FromResult(Status());

        /// <summary>Opens the permission dialog for those not yet held, in the activity in front; the
        /// status after the user's answer. Without an activity nothing can be asked: Denied.</summary>
        public Task<PermissionStatus> RequestPermissionAsync()
        {
            var missing = AndroidPermissions.Where(p => !AndroidDevice.IsGranted(p)).ToArray();
            if (missing.Length == 0) return Task.FromResult(PermissionStatus.Granted);
            var activity = AndroidDevice.CurrentActivity;
            if (activity == null) return Task.FromResult(PermissionStatus.Denied);

            var answered = new TaskCompletionSource<PermissionStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
            activity.RequestPermissions(missing, RequestCode);
            // The dialog's answer is applied on the main thread; this runs right after it.
            new Handler(Looper.MainLooper).Post(() => answered.TrySetResult(Status()));
            return answered.Task;
        }

        private PermissionStatus Status() =>
            AndroidPermissions.All(AndroidDevice.IsGranted) ? PermissionStatus.Granted : PermissionStatus.Denied;
    }

    public class LocationWhenInUsePermission : BasePermission
    {
        protected override string[] AndroidPermissions => new[] { "android.permission.ACCESS_FINE_LOCATION" };
    }

    /// <summary>Location at all times: from Android 10 (API 29) background location as well.</summary>
    public class LocationAlwaysPermission : BasePermission
    {
        protected override string[] AndroidPermissions => (int)Build.VERSION.SdkInt >= 29
            ? new[] { "android.permission.ACCESS_FINE_LOCATION", "android.permission.ACCESS_BACKGROUND_LOCATION" }
            : new[] { "android.permission.ACCESS_FINE_LOCATION" };
    }
}
