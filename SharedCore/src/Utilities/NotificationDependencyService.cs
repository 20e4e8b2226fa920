using System.Threading.Tasks;
using Shared.Core.Dependency;

namespace Shared.Core.Utilities
{
    /// <summary>
    /// Notification permission: from Android 13 (API 33) the app must ask for POST_NOTIFICATIONS
    /// before it may show notifications; earlier versions grant it with the install.
    /// </summary>
    public class NotificationDependencyService
    {
        public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        private const int Tiramisu = 33;
        private const int RequestCode = 4;

        public static NotificationDependencyService Current { get; } = new NotificationDependencyService();

        /// <summary>Asks for the notification permission when the phone needs it; completes once the
        /// user has answered (either way).</summary>
        public Task RequestUserNotificationPermissionAsync()
        {
            var helper = NativeHelperService.Current;
            if (AndroidVersion.SdkInt < Tiramisu || helper == null) return Task.CompletedTask;

            var answered = new TaskCompletionSource<PermissionState>(TaskCreationOptions.RunContinuationsAsynchronously);
            helper.CheckPermissions(new[] { PostNotifications }, state => answered.TrySetResult(state), RequestCode);
            return answered.Task;
        }
    }
}
