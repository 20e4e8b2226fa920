using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Android.App;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Shared.Business.Utilities;
using Shared.Connect;
using TordeNex.AndroidHost;
using TordeNex.Server;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace TordeNex.Tests.App
{
    /// <summary>
    /// The app booted once by the launcher, as at a tap on its icon, with its backend setting
    /// (TORDENEX_HTTP) pointing at a port where nothing listens until a test starts a server.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public AppFixture()
        {
            Environment.SetEnvironmentVariable(NetStore.HttpSetting, $"http://127.0.0.1:{FreePort()}/");
            Launcher = new Launcher(TextWriter.Null);
            Launcher.Start();
            WaitFor(() => FormsAppCompatActivity.CurrentApplication != null);
            // With no backend the first start ends at the sync error; a test's restart then races no load.
            WaitFor(() => PopupText.Contains(Shared.Business.Resources.Strings.SyncDataFail), 30);
            AndroidDevice.WaitForIdle();
        }

        public Launcher Launcher { get; }

        public static readonly string[] LocationPermissions = { "android.permission.ACCESS_FINE_LOCATION", "android.permission.ACCESS_COARSE_LOCATION" };

        /// <summary>The phone as a test starts: online, with the location permission.</summary>
        public static void PhoneOnline()
        {
            AndroidDevice.NetworkAvailable = true;
            AndroidDevice.Grant(LocationPermissions);
        }

        public static TordeNex.App App => (TordeNex.App)FormsAppCompatActivity.CurrentApplication;

        /// <summary>The page in front of the navigation (popups aside).</summary>
        public static Page Page
        {
            get
            {
                Page page = null;
                AndroidDevice.RunOnMain(() => page = ((NavigationPage)App.MainPage).CurrentPage);
                return page;
            }
        }

        public static string PopupText =>
            string.Join("\n", PopupNavigation.Instance.PopupStack.SelectMany(p => TextScreen.Elements(p)).OfType<Label>().Select(l => l.Text));

        /// <summary>A backend replacement whose server.json (and synced configs.json) the test changes.</summary>
        public static BackendServer StartServer(Action<JObject> settings = null, Action<JArray> configs = null)
        {
            var data = Path.Combine(TestSetup.FilesDir, "server-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(data, Path.GetRelativePath(Path.Combine(AppContext.BaseDirectory, "data"), file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            var server = JObject.Parse(File.ReadAllText(Path.Combine(data, "server.json")));
            settings?.Invoke(server);
            File.WriteAllText(Path.Combine(data, "server.json"), server.ToString());
            var rows = JArray.Parse(File.ReadAllText(Path.Combine(data, "configs.json")));
            configs?.Invoke(rows);
            File.WriteAllText(Path.Combine(data, "configs.json"), rows.ToString());
            var backend = BackendServer.Start(dataDir: data, stateDir: Path.Combine(data, "state"));
            Environment.SetEnvironmentVariable(NetStore.HttpSetting, backend.BaseUrl);
            return backend;
        }

        /// <summary>The server knows the phone with password "pw", and the app starts signed in with it.</summary>
        public static async System.Threading.Tasks.Task<BackendServer> SignedIn(string phone)
        {
            var server = StartServer();
            Shared.Connect.NetStore.Current.Http = server.BaseUrl;
            await new Shared.Connect.Http.SignInController().Post(new Shared.Connect.Http.SignInRequest { PhoneNumber = phone });
            await new Shared.Connect.Http.ValidateController().Post(new Shared.Connect.Http.ValidateRequest { Phone = phone, VerifyCode = server.LastSms(phone)[^4..], Password = "pw" });
            Shared.Business.Storage.Dao.UserDao.DeleteAll();
            Shared.Business.Storage.Dao.UserDao.Save(new Shared.Business.Storage.Bo.User { Phone = phone, Password = "pw", IsActive = true });
            Restart();
            WaitFor(() => Page.Title == Shared.Business.Resources.StringExtended.AppName);
            return server;
        }

        /// <summary>Restarts the app the way its own Restart button does.</summary>
        public static void Restart()
        {
            var before = App;
            AndroidDevice.RunOnMain(async () =>
            {
                await Shared.Core.Widget.LfPopupPage.DismissAll();
                UiUtils.RestartApp();
            });
            WaitFor(() => FormsAppCompatActivity.CurrentApplication != before);
            AndroidDevice.WaitForIdle();
        }

        /// <summary>Taps the element showing text on the screen, then waits out the commands' 500 ms guard against a second tap.</summary>
        public static void Tap(string text)
        {
            var tapped = false;
            AndroidDevice.RunOnMain(() => tapped = TextScreen.Tap(text));
            Assert.True(tapped, text);
            Thread.Sleep(600);
        }

        public static void WaitFor(Func<bool> condition, int seconds = 15)
        {
            for (var i = 0; i < seconds * 10 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition());
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose() => Launcher.Stop();
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
