// Stand-in for the phone API (Mono.Android, not available here): Android.OS (bundles, build
// version, storage folders, power manager). Looper/Handler are in Looper.cs.
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Runtime;

namespace Android.OS
{
    public interface IParcelable : IJavaObject
    {
    }

    public interface IBinder : IJavaObject
    {
    }

    /// <summary>A map of keys to Java values (strings, ints, parcelables), as extras and saved state use.</summary>
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, Java.Lang.Object> _values = new Dictionary<string, Java.Lang.Object>();

        public void PutString(string key, string value) => _values[key] = value == null ? null : new Java.Lang.String(value);
        public void PutInt(string key, int value) => _values[key] = new Java.Lang.Integer(value);
        public void PutParcelable(string key, IParcelable value) => _values[key] = (Java.Lang.Object)value;
        public void PutObject(string key, Java.Lang.Object value) => _values[key] = value;

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle._values) _values[pair.Key] = pair.Value;
        }

        public Java.Lang.Object Get(string key) => _values.TryGetValue(key, out var value) ? value : null;
        /// <summary>
        /// Turns any stored value into text, so an Integer 5 reads as "5"; Android's getString
        /// gives null for a value that is not a string.
        /// </summary>
        public string GetString(string key) => Get(key)?.ToString();
        public int GetInt(string key) => Get(key) is Java.Lang.Integer i ? i.Value : 0;
        public Java.Lang.Object GetParcelable(string key) => Get(key);
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public ICollection<string> KeySet() => new List<string>(_values.Keys);
        public void Clear() => _values.Clear();
        public int Size() => _values.Count;
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        LollipopMr1 = 22,
        M = 23,
        N = 24,
        O = 26,
        OMr1 = 27,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
        UpsideDownCake = 34
    }

    public static class Build
    {
        /// <summary>
        /// Settable, unlike Android's read-only Build fields.
        /// </summary>
        public static string Device { get; set; } = "emulator64_x86_64";
        public static string Model { get; set; } = "TordeNex test phone";

        public static class VERSION
        {
            /// <summary>The phone's API level; settable so a run or a test can be an older phone.</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Tiramisu;

            public static string Release => ((int)SdkInt) switch
            {
                >= 34 => "14", 33 => "13", 32 => "12L", 31 => "12", 30 => "11", 29 => "10", 28 => "9",
                27 => "8.1", 26 => "8.0", 25 => "7.1", 24 => "7.0", 23 => "6.0", 22 => "5.1", 21 => "5.0", _ => "4.4"
            };
        }
    }

    /// <summary>Shared storage: the folder "sdcard" in the app's files folder.</summary>
    public static class Environment
    {
        public const string DirectoryDcim = "DCIM";
        public const string DirectoryDownloads = "Download";

        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                // Reading the property creates the folder, which Android's Environment does not
                // do.
                var path = Path.Combine(AndroidDevice.FilesDir, "sdcard");
                Directory.CreateDirectory(path);
                return new Java.IO.File(path);
            }
        }
    }

    public sealed class PowerManager : Java.Lang.Object
    {
        internal static readonly PowerManager Instance = new PowerManager();

        public bool IsPowerSaveMode => AndroidDevice.PowerSaveMode;
    }
}
