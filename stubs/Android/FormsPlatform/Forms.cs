// Stand-in for the phone API (Xamarin.Forms.Platform.Android, not available here): Forms.Init, which
// gives Xamarin.Forms its platform services (main looper, timers, named sizes...), the phone idiom,
// the system resources, every [assembly: Dependency] of the app and its exported renderers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        private static string[] _flags = Array.Empty<string>();
        private static bool _flagsSet;

        public static bool IsInitialized { get; private set; }

        public static global::Android.Content.Context Context { get; private set; }

        /// <summary>Must come before the first Init; once set, later calls (an activity created again) are ignored.</summary>
        public static void SetFlags(params string[] flags)
        {
            if (_flagsSet) return;
            if (IsInitialized) throw new InvalidOperationException("SetFlags must be called before Init");
            _flags = flags ?? Array.Empty<string>();
            _flagsSet = true;
        }

        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            Context = activity;
            if (!IsInitialized) Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            // Always Phone here; the Android Init of Xamarin.Forms picks Tablet when the smallest
            // screen width is at least 600 dp.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(_flags);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            RegisterDependencies(activity?.GetType().Assembly);
            IsInitialized = true;
        }

        /// <summary>DependencyService.Register for each [assembly: Dependency(typeof(X))] of the loaded and app assemblies.</summary>
        private static void RegisterDependencies(Assembly appAssembly)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies()
                .Concat(global::Android.App.AndroidDevice.AppAssemblies)
                .Concat(appAssembly == null ? Array.Empty<Assembly>() : new[] { appAssembly })
                .Distinct();
            var register = typeof(DependencyService).GetMethods()
                .First(m => m.Name == nameof(DependencyService.Register) && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 0);
            var implementor = typeof(DependencyAttribute).GetProperty("Implementor", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (var assembly in assemblies)
            {
                if (assembly.IsDynamic) continue;
                foreach (var attribute in assembly.GetCustomAttributes<DependencyAttribute>())
                    register.MakeGenericMethod((Type)implementor.GetValue(attribute)).Invoke(null, null);
                Registrar.RegisterRenderers(assembly.GetCustomAttributes<HandlerAttribute>().ToArray());
            }
        }

        private sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// Returns an empty dictionary here; the real Android provider fills it with the
            /// Device.Styles entries such as BodyStyle and TitleStyle.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private sealed class AndroidDeviceInfo : DeviceInfo
        {
            /// <summary>
            /// Fixed at 2.75 here, whereas the real Android DeviceInfo reads the display's density.
            /// </summary>
            private const double Density = 2.75;

            public override Size PixelScreenSize => new Size(global::Android.App.AndroidDevice.ScreenWidth, global::Android.App.AndroidDevice.ScreenHeight);
            public override Size ScaledScreenSize => new Size(PixelScreenSize.Width / Density, PixelScreenSize.Height / Density);
            public override double ScalingFactor => Density;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>Xamarin.Forms' view of the phone: the main thread is the stand-in's main looper.</summary>
    internal sealed class AndroidPlatformServices : IPlatformServices
    {
        private static readonly global::Android.OS.Handler Main = new global::Android.OS.Handler(global::Android.OS.Looper.MainLooper);
        private static readonly HashSet<Timer> Timers = new HashSet<Timer>();

        public bool IsInvokeRequired => !global::Android.OS.Looper.MainLooper.IsCurrentThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here; on Android, Xamarin.Forms reads the system's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Main.Post(action);

        public Ticker CreateTicker() => new LooperTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        /// <summary>The sizes Xamarin.Forms uses on Android, in dp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 14,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Body => 16,
            NamedSize.Caption => 12,
            NamedSize.Header => 96,
            NamedSize.Title => 24,
            NamedSize.Subtitle => 16,
            _ => typeof(Entry).IsAssignableFrom(targetElementType) || typeof(Editor).IsAssignableFrom(targetElementType) ? 18 : 14
        };

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var client = new HttpClient();
            var bytes = await client.GetByteArrayAsync(uri, cancellationToken).ConfigureAwait(false);
            return new MemoryStream(bytes);
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStorage();

        public void OpenUriAction(Uri uri) =>
            global::Android.App.AndroidDevice.Application.StartActivity(
                new global::Android.Content.Intent(global::Android.Content.Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString()))
                    .AddFlags(global::Android.Content.ActivityFlags.NewTask));

        /// <summary>Calls back on the main thread after each interval while the callback returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Main.Post(() =>
            {
                var again = false;
                try
                {
                    again = callback();
                }
                finally
                {
                    if (again) timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else
                    {
                        lock (Timers) Timers.Remove(timer);
                        timer.Dispose();
                    }
                }
            }));
            lock (Timers) Timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            foreach (var activity in global::Android.App.AndroidDevice.Activities) activity.Finish();
        }

        /// <summary>No native views: text takes about half its font size a character, one line high.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var (text, fontSize) = view switch
            {
                Label l => (l.Text, l.FontSize),
                Button b => (b.Text, b.FontSize),
                Entry e => (e.Text ?? e.Placeholder, e.FontSize),
                _ => (null, 14d)
            };
            // An estimate in place of real native measuring. For example, "Hello" at font size 14
            // with no width limit gives 5 * 14 * 0.55 = 38.5 wide and 14 * 1.4 = 19.6 high.
            var width = text == null ? 40 : Math.Min(text.Length * fontSize * 0.55, double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint);
            return new SizeRequest(new Size(width, text == null ? 40 : fontSize * 1.4));
        }

        private sealed class LooperTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer() => _timer = new Timer(_ => Main.Post(() => SendSignals(-1)), null, 16, 16);

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        /// <summary>Xamarin.Forms' isolated storage: the folder "isolated" in the app's files folder.</summary>
        private sealed class FolderStorage : IIsolatedStorageFile
        {
            private static string Full(string path) =>
                Path.Combine(global::Android.App.AndroidDevice.FilesDir, "isolated", path.TrimStart('/', '\\'));

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }
}
