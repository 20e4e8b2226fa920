// Stand-in for the phone API (Mono.Android, not available here): Android.Content, the context every
// app object works through (system services, files, preferences, activities, broadcasts).
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Java.Util.Concurrent;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string BluetoothService = "bluetooth";
        public const string InputMethodService = "input_method";
        public const string LocationService = "location";
        public const string NotificationService = "notification";
        public const string PowerService = "power";
        public const string TelephonyService = "phone";

        private Resources _resources;

        public Context()
        {
        }

        protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        internal Context(Resources resources) => _resources = resources;

        public virtual Context ApplicationContext => Application.Context;
        public virtual string PackageName => AndroidDevice.PackageName;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual ApplicationInfo ApplicationInfo => PackageManager.GetApplicationInfo(PackageName, 0);
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual IExecutor MainExecutor => MainThreadExecutor.Instance;

        public virtual Resources Resources =>
            _resources ??= new Resources(new Configuration { FontScale = AndroidDevice.FontScale });

        public virtual Java.Lang.Object GetSystemService(string name) => AndroidDevice.GetSystemService(name);

        public virtual Permission CheckSelfPermission(string permission) => AndroidDevice.CheckPermission(permission);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public virtual Java.IO.File FilesDir => Dir(AndroidDevice.FilesDir);

        /// <summary>The app's folder on the external storage (files/external/TYPE).</summary>
        public virtual Java.IO.File GetExternalFilesDir(string type) =>
            Dir(Path.Combine(AndroidDevice.FilesDir, "external", type ?? string.Empty));

        public virtual Java.IO.File GetDatabasePath(string name) =>
            new Java.IO.File(Path.Combine(Dir(Path.Combine(AndroidDevice.FilesDir, "databases")).AbsolutePath, name));

        /// <summary>
        /// The new context's resources are built from the given configuration alone, so fields it
        /// leaves unset are not taken from this context's configuration, unlike Android, which
        /// overlays the override on the current one.
        /// </summary>
        public virtual Context CreateConfigurationContext(Configuration overrideConfiguration) =>
            new ContextWrapper(new Resources(overrideConfiguration));

        public virtual void StartActivity(Intent intent) => AndroidDevice.StartActivity(this, intent, -1);

        public virtual void SendBroadcast(Intent intent) => AndroidDevice.SendBroadcast(intent);

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) =>
            RegisterReceiver(receiver, filter, null, null);

        /// <summary>Registers a receiver for the filter's actions; broadcasts reach it on the main thread.</summary>
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter, string broadcastPermission, Handler scheduler)
        {
            // Ignores broadcastPermission and scheduler and always returns null, unlike Android,
            // which runs OnReceive on the given handler's thread and returns the current sticky
            // broadcast matching the filter, if there is one.
            AndroidDevice.RegisterReceiver(this, receiver, filter);
            return null;
        }

        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => AndroidDevice.UnregisterReceiver(receiver);

        internal static Java.IO.File Dir(string path)
        {
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        internal ContextWrapper(Resources resources) : base(resources)
        {
        }
    }

    internal sealed class MainThreadExecutor : Java.Lang.Object, IExecutor
    {
        internal static readonly MainThreadExecutor Instance = new MainThreadExecutor();
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x00008000,
        ClearTop = 0x04000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000
    }

    /// <summary>What to start (an activity type of the app, or an action another app handles) and its extras.</summary>
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";

        private Bundle _extras;

        public Intent()
        {
        }

        public Intent(string action) => Action = action;

        public Intent(string action, Android.Net.Uri uri) : this(action) => Data = uri;

        public Intent(Context packageContext, Type type) => ComponentType = type;

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }

        /// <summary>The activity class this intent names, or null for an action that some other app handles.</summary>
        public Type ComponentType { get; set; }

        /// <summary>The intent's own bundle (not a copy), or null when it has no extras.</summary>
        public Bundle Extras => _extras;

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(b => b.PutString(name, value));
        public Intent PutExtra(string name, int value) => Put(b => b.PutInt(name, value));
        public Intent PutExtra(string name, IParcelable value) => Put(b => b.PutParcelable(name, value));

        public Intent PutExtras(Bundle extras) => Put(b => b.PutAll(extras));

        public string GetStringExtra(string name) => _extras?.GetString(name);

        private Intent Put(Action<Bundle> put)
        {
            put(_extras ??= new Bundle());
            return this;
        }

        public override string ToString() => $"Intent {{ act={Action} cmp={ComponentType?.Name} dat={Data} }}";
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> _actions = new List<string>();

        public IntentFilter(string action) => _actions.Add(action);

        public void AddAction(string action) => _actions.Add(action);

        public bool HasAction(string action) => _actions.Contains(action);
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    /// <summary>A receiver declared in the manifest: the device creates one for each matching broadcast.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public string Permission { get; set; }
        public string Name { get; set; }
    }

    public class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class IntentSender : Java.Lang.Object
    {
        public class SendIntentException : Java.Lang.Exception
        {
        }
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    public interface ISharedPreferences : IJavaObject
    {
        string GetString(string key, string defValue);
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
        void Apply();
    }

    /// <summary>A preferences file: shared_prefs/NAME.json in the app's files folder.</summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences, ISharedPreferencesEditor
    {
        private static readonly Dictionary<string, SharedPreferences> Opened = new Dictionary<string, SharedPreferences>();
        private readonly string _path;
        private readonly Dictionary<string, string> _values;

        private SharedPreferences(string path)
        {
            _path = path;
            _values = File.Exists(path)
                ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        internal static SharedPreferences Get(string name)
        {
            lock (Opened)
            {
                if (!Opened.TryGetValue(name, out var prefs))
                {
                    var dir = Context.Dir(Path.Combine(AndroidDevice.FilesDir, "shared_prefs")).AbsolutePath;
                    Opened[name] = prefs = new SharedPreferences(Path.Combine(dir, name + ".json"));
                }
                return prefs;
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (_values) return _values.TryGetValue(key, out var value) ? value : defValue;
        }

        public bool Contains(string key)
        {
            lock (_values) return _values.ContainsKey(key);
        }

        /// <summary>
        /// Returns the preferences object itself, so PutString and Remove change what GetString
        /// reads at once, before any Commit; on Android an editor's changes become visible only
        /// after Commit or Apply.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            lock (_values) _values[key] = value;
            return this;
        }

        public ISharedPreferencesEditor Remove(string key)
        {
            lock (_values) _values.Remove(key);
            return this;
        }

        public bool Commit()
        {
            lock (_values) File.WriteAllText(_path, System.Text.Json.JsonSerializer.Serialize(_values));
            return true;
        }

        /// <summary>
        /// Writes the file synchronously, unlike Android's Apply, which updates memory at once and
        /// writes to disk in the background.
        /// </summary>
        public void Apply() => Commit();
    }

    public sealed class ContentValues : Java.Lang.Object
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public void Put(string key, string value) => _values[key] = value;

        public string GetAsString(string key) => _values.TryGetValue(key, out var value) ? value : null;
    }

    /// <summary>The media store: an inserted image is a file under files/external/RELATIVE_PATH.</summary>
    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        private readonly Dictionary<string, string> _files = new Dictionary<string, string>();
        private int _nextId;

        public Android.Net.Uri Insert(Android.Net.Uri url, ContentValues values)
        {
            var folder = Context.Dir(Path.Combine(AndroidDevice.FilesDir, "external", values.GetAsString("relative_path") ?? string.Empty));
            var uri = Android.Net.Uri.Parse(url + "/" + System.Threading.Interlocked.Increment(ref _nextId));
            lock (_files) _files[uri.ToString()] = Path.Combine(folder.AbsolutePath, values.GetAsString("_display_name") ?? "item" + _nextId);
            return uri;
        }

        public Stream OpenOutputStream(Android.Net.Uri uri)
        {
            // An unknown uri gives null here, unlike Android, which throws FileNotFoundException.
            lock (_files) return _files.TryGetValue(uri.ToString(), out var path) ? File.Create(path) : null;
        }

        public int Delete(Android.Net.Uri url, string where, string[] selectionArgs)
        {
            string path;
            lock (_files)
            {
                // Ignores where and selectionArgs and removes only an item inserted under exactly
                // this uri, returning 0 or 1, whereas Android applies the selection and can delete
                // many rows.
                if (!_files.Remove(url.ToString(), out path)) return 0;
            }
            if (File.Exists(path)) File.Delete(path);
            return 1;
        }
    }
}
