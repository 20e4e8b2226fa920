// Stand-in for the phone API (Mono.Android, not available here): the phone itself. The launcher
// boots the app with it and acts as the user and the outside world (back key, permission dialogs,
// GPS, SMS, push messages, other apps' screens). Every lifecycle call runs on the main looper thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public static class AndroidDevice
    {
        /// <summary>Action of the consent screen that Play services shows for an SMS (its intent travels in the broadcast).</summary>
        internal const string SmsConsentAction = "com.google.android.gms.auth.api.phone.ACTION_USER_CONSENT";

        private static readonly object Lock = new object();
        private static readonly List<Activity> Stack = new List<Activity>();
        private static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> Receivers =
            new List<(Context, BroadcastReceiver, IntentFilter)>();
        private static readonly List<Notification> Tray = new List<Notification>();
        /// <summary>The permissions the user granted, kept with the app's data (permissions.txt) as a phone keeps them across starts.</summary>
        private static readonly HashSet<string> Granted =
            new HashSet<string>(File.Exists(PermissionsFile) ? File.ReadAllLines(PermissionsFile) : Array.Empty<string>());
        private static readonly List<Assembly> Assemblies = new List<Assembly>();
        private static Application _application;
        private static (Activity Caller, Intent Intent, int RequestCode)? _external;
        private static string _packageName;
        private static int _pushes;

        static AndroidDevice()
        {
            ExternalHandlers[SmsConsentAction] = intent => SmsConsentAllowed
                ? (Result.Ok, new Intent().PutExtra(Gms.Auth.Api.Phone.SmsRetriever.ExtraSmsMessage, intent.GetStringExtra(Gms.Auth.Api.Phone.SmsRetriever.ExtraSmsMessage)))
                : (Result.Canceled, null);
            ExternalHandlers[Gms.Common.Apis.ResolvableApiException.ResolutionAction] = intent =>
            {
                if (!LocationResolutionAccepted) return (Result.Canceled, null);
                SetGps(true);
                return (Result.Ok, null);
            };
        }

        /// <summary>Raised on the main thread after each change of activity, screen or tray.</summary>
        public static event Action Changed;

        /// <summary>The app's files folder: APP_FILES_DIR, else files/ beside the program.</summary>
        public static string FilesDir
        {
            get
            {
                var dir = System.Environment.GetEnvironmentVariable("APP_FILES_DIR") ?? Path.Combine(AppContext.BaseDirectory, "files");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string PackageName
        {
            get => _packageName ?? "com.tordenex.app";
            set => _packageName = value;
        }

        public static string VersionName { get; set; } = "1.0";
        public static int VersionCode { get; set; } = 1;
        public static int TargetSdkVersion { get; set; } = 33;
        public static long TotalMemory { get; set; } = 4L * 1024 * 1024 * 1024;
        public static float FontScale { get; set; } = 1f;
        public static bool BluetoothEnabled { get; set; }
        /// <summary>Whether the phone has a working internet connection (Wi-Fi or mobile data).</summary>
        public static bool NetworkAvailable { get; set; } = true;
        public static bool PowerSaveMode { get; set; }
        public static bool CanWriteSettings { get; set; } = true;
        public static bool CanDrawOverlays { get; set; } = true;
        public static int ScreenWidth { get; set; } = 1080;
        public static int ScreenHeight { get; set; } = 2340;

        /// <summary>What the user answers in the permission dialog (default: Allow).</summary>
        public static Func<string, bool> PermissionAnswer { get; set; } = _ => true;

        /// <summary>Whether the user allows an SMS to be read on the consent screen.</summary>
        public static bool SmsConsentAllowed { get; set; } = true;

        /// <summary>The file the user picks in the phone's photo picker (null: the user cancels).</summary>
        public static string GalleryPhoto { get; set; }

        /// <summary>Whether the user taps OK on the "turn on location" dialog (it then turns GPS on).</summary>
        public static bool LocationResolutionAccepted { get; set; } = true;

        /// <summary>Other apps' screens that answer at once, by intent action (result and data).</summary>
        public static Dictionary<string, Func<Intent, (Result, Intent)>> ExternalHandlers { get; } =
            new Dictionary<string, Func<Intent, (Result, Intent)>>();

        /// <summary>Intent actions that no app on the phone handles: starting one throws ActivityNotFoundException.</summary>
        public static HashSet<string> MissingActions { get; } = new HashSet<string>();

        public static Application Application
        {
            get
            {
                lock (Lock) return _application ??= new Application();
            }
        }

        /// <summary>The activity in front (null when the app has none).</summary>
        public static Activity CurrentActivity
        {
            get
            {
                lock (Lock) return Stack.LastOrDefault(a => !a.IsFinishing) ?? Stack.LastOrDefault();
            }
        }

        public static IReadOnlyList<Activity> Activities
        {
            get
            {
                lock (Lock) return Stack.ToList();
            }
        }

        /// <summary>Another app's screen over the app (settings, speech recognizer, store...), or null.</summary>
        public static Intent ExternalScreen => _external?.Intent;

        public static IReadOnlyList<Notification> Notifications
        {
            get
            {
                lock (Tray) return Tray.ToList();
            }
        }

        /// <summary>The app's assemblies (the booted one and what it references from the program folder).</summary>
        public static IReadOnlyList<Assembly> AppAssemblies
        {
            get
            {
                lock (Assemblies) return Assemblies.ToList();
            }
        }

        // ---- start-up and activities -------------------------------------------------------------

        /// <summary>Does what a tap on the app icon does: creates the [Application] class, calls its
        /// OnCreate, then starts the MainLauncher activity. Returns once that activity is resumed.</summary>
        public static void Boot(Assembly app)
        {
            LoadAssemblies(app);
            var types = AppAssemblies.SelectMany(SafeTypes).ToList();
            RunOnMain(() =>
            {
                var appType = types.FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.IsDefined(typeof(ApplicationAttribute), false))
                              ?? typeof(Application);
                var application = (Application)Activator.CreateInstance(appType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, appType == typeof(Application) ? null : new object[] { IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer }, null);
                lock (Lock) _application = application;
                application.OnCreate();
            });
            var launcher = types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                           ?? throw new InvalidOperationException("No [Activity(MainLauncher = true)] in " + app.GetName().Name);
            StartActivity(null, new Intent(Intent.ActionMain) { ComponentType = launcher }, -1);
            WaitForIdle();
        }

        /// <summary>Runs the action on the main thread and waits for it (rethrows what it throws).</summary>
        public static void RunOnMain(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                action();
                return;
            }

            Exception error = null;
            using var done = new ManualResetEventSlim();
            Looper.MainLooper.Post(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    done.Set();
                }
            });
            done.Wait();
            if (error != null) throw new TargetInvocationException(error);
        }

        /// <summary>Waits until the main thread has run everything posted so far.</summary>
        public static void WaitForIdle() => RunOnMain(() => { });

        /// <summary>The back key: closes another app's screen, else calls the current activity's OnBackPressed.</summary>
        public static void Back() => Looper.MainLooper.Post(() =>
        {
            if (_external != null) CloseExternal(Result.Canceled, null);
            else CurrentActivity?.OnBackPressed();
        });

        /// <summary>The user finishes another app's screen (e.g. the speech recognizer heard something):
        /// its result goes back to the activity that started it for a result.</summary>
        public static void FinishExternal(Result result, Intent data) => Looper.MainLooper.Post(() =>
        {
            if (_external != null) CloseExternal(result, data);
        });

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            if (intent == null) throw new ArgumentNullException(nameof(intent));
            // Outside an activity (the application context) a start needs a task of its own.
            if (from != null && !(from is Activity) && !intent.Flags.HasFlag(ActivityFlags.NewTask))
                throw new Util.AndroidRuntimeException("Calling startActivity() from outside of an Activity context requires the FLAG_ACTIVITY_NEW_TASK flag.");
            if (intent.ComponentType == null && MissingActions.Contains(intent.Action ?? string.Empty))
                throw new ActivityNotFoundException("No Activity found to handle " + intent);
            // Only activities declared in the manifest ([Activity]) can be started.
            if (intent.ComponentType != null && !intent.ComponentType.IsDefined(typeof(ActivityAttribute), false))
                throw new ActivityNotFoundException("Unable to find explicit activity class " + intent.ComponentType.FullName + "; have you declared this activity in your AndroidManifest.xml?");
            // Its theme must be one of the app's style resources.
            var theme = intent.ComponentType?.GetCustomAttribute<ActivityAttribute>()?.Theme;
            if (theme != null && theme.StartsWith("@style/") && intent.ComponentType.Assembly.GetTypes()
                    .Where(t => t.Name == "Style" && t.DeclaringType?.Name == "Resource")
                    .All(t => t.GetField(theme.Substring(7).Replace('.', '_')) == null))
                throw new Content.Res.Resources.NotFoundException("Resource not found: " + theme);
            Looper.MainLooper.Post(() => Launch(from as Activity, intent, requestCode));
        }

        private static Activity Top() => Stack.LastOrDefault(a => !a.IsFinishing);

        private static void Launch(Activity caller, Intent intent, int requestCode)
        {
            if (intent.ComponentType == null)
            {
                OpenExternal(caller, intent, requestCode);
                return;
            }

            var previous = Top();
            var flags = intent.Flags;
            // A singleTop launch mode in the manifest acts as the SingleTop flag on every start.
            if (intent.ComponentType.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == Content.PM.LaunchMode.SingleTop) flags |= ActivityFlags.SingleTop;
            if (flags.HasFlag(ActivityFlags.ClearTask) && flags.HasFlag(ActivityFlags.NewTask))
            {
                foreach (var a in Stack.ToList().AsEnumerable().Reverse()) Destroy(a);
                previous = null;
            }
            else if (flags.HasFlag(ActivityFlags.ClearTop) || flags.HasFlag(ActivityFlags.SingleTop))
            {
                var existing = flags.HasFlag(ActivityFlags.ClearTop)
                    ? Stack.LastOrDefault(a => a.GetType() == intent.ComponentType && !a.IsFinishing)
                    : previous?.GetType() == intent.ComponentType ? previous : null;
                if (existing != null)
                {
                    foreach (var a in Stack.Skip(Stack.IndexOf(existing) + 1).Reverse().ToList()) Destroy(a);
                    if (flags.HasFlag(ActivityFlags.SingleTop))
                    {
                        if (existing.State == Activity.LifeState.Resumed) existing.PerformPause();
                        existing.PerformNewIntent(intent);
                        BringToFront(existing, null);
                        return;
                    }

                    Destroy(existing);
                    previous = Top();
                }
            }

            var activity = (Activity)Activator.CreateInstance(intent.ComponentType, true);
            activity.Intent = intent;
            if (caller != null && requestCode >= 0)
            {
                activity.Caller = caller;
                activity.RequestCode = requestCode;
            }

            if (previous?.State == Activity.LifeState.Resumed) previous.PerformPause();
            lock (Lock) Stack.Add(activity);
            activity.PerformCreate(null);
            if (!activity.IsFinishing)
            {
                activity.PerformStart();
                activity.PerformResume();
            }

            if (previous != null && Stack.Contains(previous))
            {
                if (previous.State == Activity.LifeState.Paused) previous.PerformStop();
                if (previous.NoHistory) Destroy(previous);
            }

            RaiseChanged();
        }

        internal static void Finish(Activity activity) => Looper.MainLooper.Post(() =>
        {
            if (!Stack.Contains(activity)) return;
            var wasTop = activity == Stack.Last();
            if (activity.State == Activity.LifeState.Resumed) activity.PerformPause();
            lock (Lock) Stack.Remove(activity);
            var caller = activity.Caller;
            Action deliver = caller != null && activity.RequestCode >= 0 && Stack.Contains(caller)
                ? () => caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData)
                : (Action)null;
            var next = Top();
            if (wasTop && next != null && _external == null) BringToFront(next, deliver);
            else deliver?.Invoke();
            if (activity.State == Activity.LifeState.Paused || activity.State == Activity.LifeState.Started) activity.PerformStop();
            activity.PerformDestroy();
            RaiseChanged();
        });

        private static void BringToFront(Activity activity, Action beforeResume)
        {
            if (activity.State == Activity.LifeState.Stopped) activity.PerformStart();
            beforeResume?.Invoke();
            if (activity.State != Activity.LifeState.Resumed) activity.PerformResume();
            RaiseChanged();
        }

        private static void Destroy(Activity activity)
        {
            if (activity.State == Activity.LifeState.Resumed) activity.PerformPause();
            if (activity.State == Activity.LifeState.Paused || activity.State == Activity.LifeState.Started) activity.PerformStop();
            lock (Lock) Stack.Remove(activity);
            if (activity.State != Activity.LifeState.Destroyed) activity.PerformDestroy();
        }

        private static void OpenExternal(Activity caller, Intent intent, int requestCode)
        {
            if (ExternalHandlers.TryGetValue(intent.Action ?? string.Empty, out var handler))
            {
                var (result, data) = handler(intent);
                if (caller != null && requestCode >= 0) caller.PerformActivityResult(requestCode, result, data);
                return;
            }

            var top = Top();
            if (top?.State == Activity.LifeState.Resumed) top.PerformPause();
            if (top?.State == Activity.LifeState.Paused) top.PerformStop();
            _external = (caller, intent, requestCode);
            Console.Error.WriteLine("[device] opened " + intent);
            RaiseChanged();
        }

        private static void CloseExternal(Result result, Intent data)
        {
            var (caller, _, requestCode) = _external.Value;
            _external = null;
            Action deliver = caller != null && requestCode >= 0 && Stack.Contains(caller)
                ? () => caller.PerformActivityResult(requestCode, result, data)
                : (Action)null;
            var top = Top();
            if (top != null) BringToFront(top, deliver);
            else deliver?.Invoke();
            RaiseChanged();
        }

        private static void RaiseChanged()
        {
            try
            {
                Changed?.Invoke();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("[device] Changed handler failed: " + e);
            }
        }

        // ---- permissions -------------------------------------------------------------------------

        public static void Grant(params string[] permissions)
        {
            lock (Granted)
            {
                Granted.UnionWith(permissions);
                File.WriteAllLines(PermissionsFile, Granted);
            }
        }

        /// <summary>The user takes permissions back in the app's settings.</summary>
        public static void Revoke(params string[] permissions)
        {
            lock (Granted)
            {
                Granted.ExceptWith(permissions);
                File.WriteAllLines(PermissionsFile, Granted);
            }
        }

        private static string PermissionsFile => Path.Combine(FilesDir, "permissions.txt");

        public static bool IsGranted(string permission)
        {
            if ((int)Build.VERSION.SdkInt < 23) return true;
            lock (Granted) return Granted.Contains(permission);
        }

        internal static Permission CheckPermission(string permission) => IsGranted(permission) ? Permission.Granted : Permission.Denied;

        /// <summary>The permission dialog: each permission not yet held is put to PermissionAnswer.</summary>
        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => Looper.MainLooper.Post(() =>
        {
            var results = permissions.Select(p =>
            {
                if (IsGranted(p)) return Permission.Granted;
                if (!PermissionAnswer(p)) return Permission.Denied;
                Grant(p);
                return Permission.Granted;
            }).ToArray();
            activity.OnRequestPermissionsResult(requestCode, permissions, results);
            RaiseChanged();
        });

        // ---- location ----------------------------------------------------------------------------

        public static bool GpsEnabled { get; private set; } = true;

        public static Locations.Location LastLocation { get; private set; }

        /// <summary>A new location fix: the fused location client and its callbacks report it.</summary>
        public static void SetLocation(double latitude, double longitude)
        {
            var fix = new Locations.Location("fused")
            {
                Latitude = latitude,
                Longitude = longitude,
                Accuracy = 5,
                Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            };
            LastLocation = fix;
            Gms.Location.FusedLocationProviderClient.Report(fix);
        }

        /// <summary>Turns location (GPS) on or off; GNSS status listeners hear of it.</summary>
        public static void SetGps(bool enabled)
        {
            if (GpsEnabled == enabled) return;
            GpsEnabled = enabled;
            Locations.LocationManager.Instance.ReportGps(enabled);
            if (enabled && LastLocation != null) Gms.Location.FusedLocationProviderClient.Report(LastLocation);
        }

        // ---- broadcasts, SMS, push ---------------------------------------------------------------

        internal static void RegisterReceiver(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Receivers) Receivers.Add((context, receiver, filter));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Receivers) Receivers.RemoveAll(r => r.Receiver == receiver);
        }

        /// <summary>Delivers the intent on the main thread to the receivers registered for its action and
        /// to a new instance of each manifest receiver ([BroadcastReceiver] + [IntentFilter]) for it
        /// whose class has no registered instance for it already (one delivery per receiver class).</summary>
        public static void SendBroadcast(Intent intent)
        {
            List<(Context, BroadcastReceiver)> targets;
            lock (Receivers) targets = Receivers.Where(r => r.Filter.HasAction(intent.Action)).Select(r => (r.Context, r.Receiver)).ToList();
            foreach (var type in AppAssemblies.SelectMany(SafeTypes).Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t)
                         && t.GetCustomAttribute<BroadcastReceiverAttribute>()?.Enabled == true
                         && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action))
                         && targets.All(r => r.Item2.GetType() != t)).ToList())
                targets.Add((Application, (BroadcastReceiver)Activator.CreateInstance(type, true)));
            foreach (var (context, receiver) in targets)
                Looper.MainLooper.Post(() => receiver.OnReceive(context, intent));
        }

        internal static bool SmsRetrieverStarted { get; set; }
        internal static bool SmsConsentStarted { get; set; }

        /// <summary>An SMS arrives. A started SMS Retriever session gets it as SMS_RETRIEVED with the text;
        /// a started User Consent session gets SMS_RETRIEVED with the consent screen's intent. Returns
        /// false when no session was waiting (the app never sees the message).</summary>
        public static bool ReceiveSms(string text)
        {
            var extras = new Bundle();
            extras.PutObject(Gms.Auth.Api.Phone.SmsRetriever.ExtraStatus, new Gms.Common.Apis.Statuses(Gms.Common.Apis.CommonStatusCodes.Success));
            if (SmsConsentStarted)
            {
                SmsConsentStarted = false;
                var consent = new Intent(SmsConsentAction).PutExtra(Gms.Auth.Api.Phone.SmsRetriever.ExtraSmsMessage, text);
                extras.PutParcelable(Gms.Auth.Api.Phone.SmsRetriever.ExtraConsentIntent, consent);
            }
            else if (SmsRetrieverStarted)
            {
                SmsRetrieverStarted = false;
                extras.PutString(Gms.Auth.Api.Phone.SmsRetriever.ExtraSmsMessage, text);
            }
            else
            {
                return false;
            }

            var intent = new Intent(Gms.Auth.Api.Phone.SmsRetriever.SmsRetrievedAction);
            intent.PutExtras(extras);
            SendBroadcast(intent);
            return true;
        }

        /// <summary>A push message. With an activity in front, each [Service] FirebaseMessagingService of the
        /// app gets OnMessageReceived; otherwise the tray shows it and a tap opens the launcher activity
        /// with the data as extras.</summary>
        public static void ReceivePush(string title, string body, IDictionary<string, string> data = null)
        {
            var message = new Firebase.Messaging.RemoteMessage(title, body, data ?? new Dictionary<string, string>());
            if (CurrentActivity?.IsResumed == true)
            {
                foreach (var service in MessagingServices()) ThreadPool.QueueUserWorkItem(_ => service.OnMessageReceived(message));
                return;
            }

            var launcher = AppAssemblies.SelectMany(SafeTypes)
                .FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var intent = new Intent(Intent.ActionMain) { ComponentType = launcher };
            foreach (var pair in message.Data) intent.PutExtra(pair.Key, pair.Value);
            var number = Interlocked.Increment(ref _pushes);
            PostNotification(new Notification
            {
                Id = -number,
                Title = title,
                Text = body,
                AutoCancel = true,
                ContentIntent = PendingIntent.GetActivity(Application, -1000 - number, intent, 0)
            });
        }

        internal static IEnumerable<Firebase.Messaging.FirebaseMessagingService> MessagingServices() =>
            AppAssemblies.SelectMany(SafeTypes)
                .Where(t => typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract && t.IsDefined(typeof(ServiceAttribute), false))
                .Select(t => (Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(t, true));

        internal static void PostNotification(Notification notification)
        {
            lock (Tray)
            {
                Tray.RemoveAll(n => n.Id == notification.Id);
                Tray.Add(notification);
            }
            Console.Error.WriteLine("[device] notification: " + notification);
            Looper.MainLooper.Post(RaiseChanged);
        }

        public static void CancelNotification(int id)
        {
            lock (Tray) Tray.RemoveAll(n => n.Id == id);
        }

        // ---- system services and helpers ---------------------------------------------------------

        internal static Java.Lang.Object GetSystemService(string name) => name switch
        {
            Context.ActivityService => ActivityManager.Instance,
            Context.BluetoothService => Bluetooth.BluetoothManager.Instance,
            Context.InputMethodService => Views.InputMethods.InputMethodManager.Instance,
            Context.LocationService => Locations.LocationManager.Instance,
            Context.NotificationService => NotificationManager.Instance,
            Context.PowerService => PowerManager.Instance,
            Context.TelephonyService => Telephony.TelephonyManager.Instance,
            _ => null
        };

        private static void LoadAssemblies(Assembly app)
        {
            var seen = new HashSet<string>();
            var queue = new Queue<Assembly>(new[] { app });
            lock (Assemblies) Assemblies.Clear();
            while (queue.Count > 0)
            {
                var assembly = queue.Dequeue();
                if (!seen.Add(assembly.GetName().Name)) continue;
                lock (Assemblies) Assemblies.Add(assembly);
                foreach (var name in assembly.GetReferencedAssemblies())
                {
                    if (seen.Contains(name.Name) || !File.Exists(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"))) continue;
                    try
                    {
                        queue.Enqueue(Assembly.Load(name));
                    }
                    catch (Exception)
                    {
                        // an assembly that can't load is not part of the app
                    }
                }
            }
        }

        private static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}
