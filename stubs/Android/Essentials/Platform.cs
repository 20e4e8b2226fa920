// Stand-in for Xamarin.Essentials (its net10.0 build only throws): Platform, Permissions, FileSystem,
// AppInfo, DeviceInfo, DeviceDisplay, MediaPicker, VersionTracking, Launcher/Browser and Location, over the phone stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidPermission = Android.Content.PM.Permission;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Context AppContext => Application.Context;

        public static Activity CurrentActivity => AndroidDevice.CurrentActivity;

        /// <summary>
        /// Empty here; in Essentials, Init records the activity and starts following the activity
        /// lifecycle, whereas this stub reads the current activity from AndroidDevice.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
        }

        /// <summary>Completes the permission request of Permissions.RequestAsync that used this request code.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults) =>
            Permissions.Complete(requestCode, grantResults);
    }

    public enum PermissionStatus
    {
        Unknown = 0,
        Denied = 1,
        Disabled = 2,
        Granted = 3,
        Restricted = 4
    }

    public static class Permissions
    {
        private static readonly Dictionary<int, TaskCompletionSource<PermissionStatus>> Pending = new Dictionary<int, TaskCompletionSource<PermissionStatus>>();
        private static int _nextCode = 52000;

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

        internal static void Complete(int requestCode, AndroidPermission[] grantResults)
        {
            TaskCompletionSource<PermissionStatus> pending;
            lock (Pending)
            {
                if (!Pending.Remove(requestCode, out pending)) return;
            }
            pending.TrySetResult(grantResults.All(r => r == AndroidPermission.Granted) ? PermissionStatus.Granted : PermissionStatus.Denied);
        }

        public abstract class BasePermission
        {
            public abstract Task<PermissionStatus> CheckStatusAsync();

            public abstract Task<PermissionStatus> RequestAsync();
        }

        public class BasePlatformPermission : BasePermission
        {
            public virtual (string androidPermission, bool isRuntime)[] RequiredPermissions => Array.Empty<(string, bool)>();

            public override Task<PermissionStatus> CheckStatusAsync() =>
                Task.FromResult(Runtime().All(AndroidDevice.IsGranted) ? PermissionStatus.Granted : PermissionStatus.Denied);

            /// <summary>Asks for the runtime permissions not yet held, through the current activity; the
            /// answer comes back through Platform.OnRequestPermissionsResult.</summary>
            public override Task<PermissionStatus> RequestAsync()
            {
                var missing = Runtime().Where(p => !AndroidDevice.IsGranted(p)).ToArray();
                if (missing.Length == 0) return Task.FromResult(PermissionStatus.Granted);
                var activity = Platform.CurrentActivity ?? throw new InvalidOperationException("No current activity to ask for permissions.");
                var source = new TaskCompletionSource<PermissionStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
                int code;
                lock (Pending) Pending[code = _nextCode++] = source;
                activity.RequestPermissions(missing, code);
                return source.Task;
            }

            private IEnumerable<string> Runtime() => RequiredPermissions.Where(p => p.isRuntime).Select(p => p.androidPermission);
        }

        public class StorageWrite : BasePlatformPermission
        {
            public override (string androidPermission, bool isRuntime)[] RequiredPermissions =>
                new[] { (Android.Manifest.Permission.WriteExternalStorage, true) };
        }
    }

    public static class FileSystem
    {
        public static string AppDataDirectory => AndroidDevice.FilesDir;
    }

    public static class AppInfo
    {
        public static string PackageName => AndroidDevice.PackageName;
        public static string VersionString => AndroidDevice.VersionName;

        /// <summary>The version code, as text (parses as an int).</summary>
        public static string BuildString => AndroidDevice.VersionCode.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public class FileResult
    {
        public FileResult(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    /// <summary>The photo picker: the user picks AndroidDevice.GalleryPhoto, or cancels (null) when there is none.</summary>
    public static class MediaPicker
    {
        /// <summary>
        /// No picker screen is shown here; Essentials opens the system photo picker and returns
        /// null when the user cancels.
        /// </summary>
        public static Task<FileResult> PickPhotoAsync() =>
            Task.FromResult(AndroidDevice.GalleryPhoto == null ? null : new FileResult(AndroidDevice.GalleryPhoto));
    }

    /// <summary>The phone's screen: 1080 x 2340 pixels at 2.75 pixels a unit.</summary>
    public static class DeviceDisplay
    {
        /// <summary>
        /// A fixed 1080 x 2340 at density 2.75 here, unlike Essentials, which reads the real
        /// display and also reports orientation and rotation.
        /// </summary>
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2340, 2.75);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density) => (Width, Height, Density) = (width, height, density);

        public double Width { get; }
        public double Height { get; }
        public double Density { get; }
    }

    /// <summary>The phone's model and Android version (from Build).</summary>
    public static class DeviceInfo
    {
        public static string Model => Android.OS.Build.Model;
        public static string Name => Android.OS.Build.Device;
        public static string VersionString => Android.OS.Build.VERSION.Release;
    }

    /// <summary>The builds this phone has launched, kept in version_tracking.txt in the app's files folder.</summary>
    public static class VersionTracking
    {
        private static readonly Lazy<(bool First, bool FirstForBuild)> Launch = new Lazy<(bool, bool)>(Track);

        public static bool IsFirstLaunchEver => Launch.Value.First;

        public static bool IsFirstLaunchForCurrentBuild => Launch.Value.FirstForBuild;

        private static (bool, bool) Track()
        {
            var path = Path.Combine(AndroidDevice.FilesDir, "version_tracking.txt");
            var builds = File.Exists(path) ? File.ReadAllLines(path).Where(l => l.Length > 0).ToList() : new List<string>();
            var current = AppInfo.VersionString + "|" + AppInfo.BuildString;
            var result = (builds.Count == 0, !builds.Contains(current));
            if (!builds.Contains(current)) File.AppendAllLines(path, new[] { current });
            return result;
        }
    }

    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
        public double? Accuracy { get; set; }
        public double? Speed { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    /// <summary>Opens a link in another app: the phone shows that app's screen (AndroidDevice.ExternalScreen).</summary>
    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            AndroidDevice.Application.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)).AddFlags(ActivityFlags.NewTask));
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public enum BrowserTitleMode
    {
        Default = 0,
        Show = 1,
        Hide = 2
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }
        public BrowserTitleMode TitleMode { get; set; }
        public System.Drawing.Color? PreferredToolbarColor { get; set; }
        public System.Drawing.Color? PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        /// <summary>
        /// The options are ignored here, and true is returned after a plain view intent. Essentials
        /// opens a Custom Tab for SystemPreferred and applies the toolbar colour and title options.
        /// </summary>
        public static Task<bool> OpenAsync(string uri, BrowserLaunchOptions options)
        {
            Launcher.OpenAsync(uri);
            return Task.FromResult(true);
        }
    }
}
