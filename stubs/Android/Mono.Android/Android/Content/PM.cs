// Stand-in for the phone API (Mono.Android, not available here): Android.Content.PM (the installed
// packages: the app itself plus a few system apps; AndroidDevice.InstallPackage adds more) and
// Android.Content.Res (configuration with the font scale).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    /// <summary>How a started activity meets a running instance of it (singleTop: the one on top gets OnNewIntent).</summary>
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Signatures = 0x40,
        MetaData = 0x80,
        Permissions = 0x1000
    }

    [Flags]
    public enum ApplicationInfoFlags
    {
        System = 1
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public IList<string> RequestedPermissions { get; set; } = new List<string>();
        public ApplicationInfo ApplicationInfo { get; set; }
        public IList<Signature> Signatures { get; set; } = new List<Signature>();
    }

    /// <summary>A package's signing certificate.</summary>
    public class Signature : Java.Lang.Object
    {
        private readonly string _hex;

        public Signature(string hex) => _hex = hex;

        public string ToCharsString() => _hex;
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string Label { get; set; }
        public ApplicationInfoFlags Flags { get; set; }
        public BuildVersionCodes TargetSdkVersion { get; set; }

        public string LoadLabel(PackageManager pm) => Label ?? PackageName;

        public Graphics.Drawables.Drawable LoadIcon(PackageManager pm) => new Graphics.Drawables.Drawable(96, 96);
    }

    public sealed class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        private static readonly List<PackageInfo> Others = new List<PackageInfo>
        {
            Package("com.android.settings", "Settings", true),
            Package("com.google.android.gms", "Google Play services", true),
            Package("com.android.vending", "Google Play Store", true)
        };

        /// <summary>Puts another app on the phone (e.g. a mock-location app asking ACCESS_MOCK_LOCATION).</summary>
        public static void InstallPackage(string packageName, string label, bool system, params string[] requestedPermissions)
        {
            lock (Others) Others.Add(Package(packageName, label, system, requestedPermissions));
        }

        /// <summary>
        /// The flags argument is ignored in this stub, so the signatures and requested permissions
        /// are always filled in, whereas Android fills these arrays only when the matching flag is
        /// passed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            All().FirstOrDefault(p => p.PackageName == packageName) ?? throw new NameNotFoundException(packageName);

        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) => GetPackageInfo(packageName, flags).ApplicationInfo;

        public IList<ApplicationInfo> GetInstalledApplications(PackageInfoFlags flags) => All().Select(p => p.ApplicationInfo).ToList();

        /// <summary>For the app itself: an intent for its MainLauncher activity.</summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            // This stub gives a launch intent only for the app itself and returns null for every
            // other package, even installed system apps, whereas Android returns an intent for any
            // installed package that has a launcher activity.
            if (packageName != AndroidDevice.PackageName) return null;
            var launcher = AndroidDevice.AppAssemblies.SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => Attribute.GetCustomAttribute(t, typeof(ActivityAttribute)) is ActivityAttribute a && a.MainLauncher);
            return launcher == null ? null : new Intent(Intent.ActionMain) { ComponentType = launcher };
        }

        private static IEnumerable<PackageInfo> All()
        {
            var own = Package(AndroidDevice.PackageName, AndroidDevice.Application.GetType().Name, false);
            own.VersionName = AndroidDevice.VersionName;
            own.VersionCode = AndroidDevice.VersionCode;
            own.ApplicationInfo.TargetSdkVersion = (BuildVersionCodes)AndroidDevice.TargetSdkVersion;
            // The debug certificate the app is signed with here (hex).
            own.Signatures.Add(new Signature("5452444e582d44454255472d4b4559"));
            lock (Others) return new[] { own }.Concat(Others).ToList();
        }

        /// <summary>
        /// Every package made here gets the fixed version "1.0", version code 1 and a Tiramisu
        /// target SDK, instead of the values the package really declares.
        /// </summary>
        private static PackageInfo Package(string name, string label, bool system, params string[] permissions) => new PackageInfo
        {
            PackageName = name,
            VersionName = "1.0",
            VersionCode = 1,
            RequestedPermissions = permissions.ToList(),
            ApplicationInfo = new ApplicationInfo
            {
                PackageName = name,
                Label = label,
                Flags = system ? ApplicationInfoFlags.System : 0,
                TargetSdkVersion = BuildVersionCodes.Tiramisu
            }
        };

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public float FontScale { get; set; }
    }

    public class Resources : Java.Lang.Object
    {
        public Resources(Configuration configuration) => Configuration = configuration;

        public Configuration Configuration { get; }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }
    }
}
