/*
 * Exercises the Android services through a simulated device (AndroidDevice) and its launcher. It
 * covers push notifications with the app in front, in the background and stopped; the location
 * permission and GPS prompts; Bluetooth settings; fused location updates; screenshot saving and
 * property files; and the backspace key of an entry. Several tests first reach the sign-in page
 * with a running backend through SignInPage and then drive the device. The collection's tests
 * share one device and app, so settings such as the permission answer, GPS, the SDK level and the
 * event listeners are put back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Shared.Business.Resources;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Core;
using Shared.Core.Dependency;
using Shared.Core.Droid.Dependency;
using Shared.Core.Droid.FcmApns;
using Shared.Core.FcmApns;
using Shared.Core.JLocation;
using Shared.Core.Utilities;
using Shared.Core.Widget;
using Shared.Data;
using TordeNex.Server;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace TordeNex.Tests.App
{
    /// <summary>The Android handlers as the phone reaches them: push, permissions, settings screens, files, keys.</summary>
    [Collection("App")]
    public class PhoneTests
    {
        private readonly AppFixture _app;

        public PhoneTests(AppFixture app)
        {
            _app = app;
            AppFixture.PhoneOnline();
            UserDao.DeleteAll();
        }

        /// <summary>
        /// Starts a backend and restarts the app to the sign-in page. The caller owns the returned
        /// backend and disposes it.
        /// </summary>
        private static BackendServer SignInPage()
        {
            var server = AppFixture.StartServer();
            AppFixture.Restart();
            AppFixture.WaitFor(() => AppFixture.Page.Title == "Sign in");
            return server;
        }

        [Fact]
        public void PushWhileRunningShowsTheNotificationAndItsTapInFrontOrFromTheBackgroundHandsTheDataToTheApp()
        {
            using var server = SignInPage();
            // The service is cast to the Android manager to subscribe to its event. Events are
            // collected in order, so each tap can be matched to its push by index.
            var manager = (NotificationManagerAndroid)DependencyService.Get<INotificationManager>();
            var received = new List<NotificationEventArgs>();
            EventHandler listener = (sender, e) => received.Add((NotificationEventArgs)e);
            manager.NotificationReceived += listener;
            try
            {
                // A push with the app in front raises one event marked IsForeground. The
                // launcher's screen text also shows it as a notification.
                AndroidDevice.ReceivePush("Hello", "Your driver is near", new Dictionary<string, string> { ["BookId"] = "42" });
                AppFixture.WaitFor(() => received.Count == 1 && _app.Launcher.Screen().Contains("(notification Hello: Your driver is near)"));
                Assert.True(received[0].IsForeground);
                // A later push keeps its own data: the earlier notification still opens with its own.
                AndroidDevice.ReceivePush("Fare", "Your fare is 52,000", new Dictionary<string, string> { ["BookId"] = "44" });
                // The count reaching 2 shows that the second push in front raises its own event
                // too.
                AppFixture.WaitFor(() => received.Count == 2 && _app.Launcher.Screen().Contains("(notification Fare: Your fare is 52,000)"));
                // Tapped with the app in front, it reaches the running (single-top) activity: the page stays.
                var page = AppFixture.Page;
                var activity = AndroidDevice.CurrentActivity;
                // The tap is the third event and carries the first push's BookId 42, not the later
                // 44. The same activity and the same page show that no new activity was started.
                Assert.True(_app.Launcher.Run("tap Hello"));
                AppFixture.WaitFor(() => received.Count == 3);
                Assert.Equal("42", received[2].Data["BookId"]);
                Assert.Same(activity, AndroidDevice.CurrentActivity);
                Assert.Same(page, AppFixture.Page);

                // A settings screen over the app puts it in the background: the tray gets the push.
                AndroidDevice.RunOnMain(() => NativeHelperService.Current.OpenWifiSettings(3));
                // The wait confirms that the external screen is the Wi-Fi settings intent before
                // the next push arrives.
                AppFixture.WaitFor(() => AndroidDevice.ExternalScreen?.Action == Android.Provider.Settings.ActionWifiSettings);
                AndroidDevice.ReceivePush("Trip", "Your trip is finished", new Dictionary<string, string> { ["BookId"] = "43" });
                // In the background the push raises no event at once. Only the tap in the tray
                // delivers it, with BookId 43, and that tap also removes the notification from the
                // tray.
                Assert.Equal(3, received.Count);
                Assert.True(_app.Launcher.Run("tap Trip"));
                AppFixture.WaitFor(() => received.Count == 4);
                Assert.Equal("43", received[3].Data["BookId"]);
                Assert.DoesNotContain(AndroidDevice.Notifications, n => n.Title == "Trip");
            }
            finally
            {
                // The listener is detached and the settings screen left, so later tests find the
                // app in front.
                manager.NotificationReceived -= listener;
                AndroidDevice.Back();
                AndroidDevice.WaitForIdle();
            }
        }

        [Fact]
        public void PushToAClosedAppWaitsInTheTrayAndItsTapStartsTheAppWithTheData()
        {
            using var server = SignInPage();
            // Stopping the app leaves no current activity, so the push can only go to the tray.
            AndroidDevice.RunOnMain(NativeHelperService.StopApp);
            AppFixture.WaitFor(() => AndroidDevice.CurrentActivity == null);

            AndroidDevice.ReceivePush("Promo", "20% off today", new Dictionary<string, string> { ["PromoCode"] = "TN20" });
            var screen = _app.Launcher.Screen();
            Assert.Contains("(notification Promo: 20% off today)", screen);
            // The launcher's screen text ends with the closed-app marker, after the notification
            // line.
            Assert.EndsWith("(app closed)", screen);
            Assert.True(_app.Launcher.Run("tap Promo"));
            // The tap must start MainActivity with the push data reaching CoreStore, and the load
            // screen then goes on to sign-in.
            AppFixture.WaitFor(() => CoreStore.Current.NotificationEventArgs?.Data?.Contains(new KeyValuePair<string, string>("PromoCode", "TN20")) == true);
            Assert.IsType<TordeNex.Droid.MainActivity>(AndroidDevice.CurrentActivity);
            AppFixture.WaitFor(() => AppFixture.Page.Title == "Sign in");
        }

        [Fact]
        public void LocationPermissionDeniedIsAskedAgainAndOnceGrantedOpensBooking()
        {
            using var server = AppFixture.StartServer();
            BaseRepository.Instance.Add(new User { Phone = "0900000001", IsActive = true });
            AndroidDevice.SetLocation(10.7726, 106.6981);
            // Location permissions are revoked and every request is answered no. After OK the load
            // screen asks again, so the alert returns.
            AndroidDevice.Revoke(AppFixture.LocationPermissions);
            AndroidDevice.PermissionAnswer = _ => false;
            try
            {
                AppFixture.Restart();
                AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.LocationPermissionAlert));
                AppFixture.Tap(Shared.Core.Resources.Strings.BtnOk);
                AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.LocationPermissionAlert));
                Assert.False(AndroidDevice.IsGranted(AppFixture.LocationPermissions[0]));

                // Once requests are answered yes, OK grants the permission and the load screen
                // reaches booking.
                AndroidDevice.PermissionAnswer = _ => true;
                AppFixture.Tap(Shared.Core.Resources.Strings.BtnOk);
                AppFixture.WaitFor(() => AppFixture.Page.Title == StringExtended.AppName);
                Assert.True(AndroidDevice.IsGranted(AppFixture.LocationPermissions[0]));
            }
            finally
            {
                // Restored even when a wait throws, so later tests start with location granted and
                // requests accepted.
                AndroidDevice.PermissionAnswer = _ => true;
                AndroidDevice.Grant(AppFixture.LocationPermissions);
            }
        }

        [Fact]
        public void GpsOffOpensTheLocationSettingsAndComingBackWithGpsOnOpensBooking()
        {
            using var server = AppFixture.StartServer();
            BaseRepository.Instance.Add(new User { Phone = "0900000001", IsActive = true });
            AndroidDevice.SetLocation(10.7726, 106.6981);
            // With GPS off and the resolution prompt declined, the GPS alert is expected, and its
            // Settings button opens the location source settings.
            AndroidDevice.SetGps(false);
            AndroidDevice.LocationResolutionAccepted = false;
            try
            {
                AppFixture.Restart();
                AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.GpsNotEnabled));
                AppFixture.Tap(Shared.Core.Resources.Strings.BtnSetting);
                AppFixture.WaitFor(() => AndroidDevice.ExternalScreen?.Action == Android.Provider.Settings.ActionLocationSourceSettings);

                // GPS is turned on before Back, so the app finds it on when it returns and goes on
                // to booking.
                AndroidDevice.SetGps(true);
                AndroidDevice.Back();
                AppFixture.WaitFor(() => AppFixture.Page.Title == StringExtended.AppName);
            }
            finally
            {
                AndroidDevice.SetGps(true);
                AndroidDevice.LocationResolutionAccepted = true;
            }
        }

        [Fact]
        public async Task BluetoothOffOpensItsSettingsAndBackgroundLocationNeedsNoGrantOfItsOwnBeforeAndroid10()
        {
            using var server = SignInPage();
            AndroidDevice.BluetoothEnabled = false;
            // With Bluetooth off, OpenBluetoothSettings returns true and opens the Bluetooth
            // settings screen.
            AndroidDevice.RunOnMain(() => Assert.True(((NativeHelperAndroid)NativeHelperService.Current).OpenBluetoothSettings()));
            AppFixture.WaitFor(() => AndroidDevice.ExternalScreen?.Action == Android.Provider.Settings.ActionBluetoothSettings);
            AndroidDevice.Back();
            AndroidDevice.WaitForIdle();

            // At the device's own SDK level the background check (argument true) fails. At SDK 28
            // the same check passes.
            Assert.False(await NativeHelperService.Current.IsLocationPermissions(true));
            AndroidVersion.SdkInt = 28;
            try
            {
                Assert.True(await NativeHelperService.Current.IsLocationPermissions(true));
            }
            finally
            {
                // The device's real SDK level is restored for later tests.
                AndroidVersion.SdkInt = (int)Android.OS.Build.VERSION.SdkInt;
            }
        }

        [Fact]
        public void LocationUpdatesStoppedAndStartedAgainAtOnceKeepComing()
        {
            using var server = SignInPage();
            // The concrete fused-location class is used to call start and stop directly. The
            // listener keeps the last latitude it heard.
            var fuse = (Shared.Core.Droid.FuseLocation.FuseLocationImpl)DependencyService.Get<IFuseLocation>();
            var heard = 0.0;
            Action<IFuseLocation, Xamarin.Essentials.Location> listener = (sender, location) => heard = location.Latitude;
            fuse.LocationChanged += listener;
            try
            {
                // Start, stop and start again run in one main-thread call. Updates must still
                // arrive afterwards, so the stop must not end the restarted updates.
                AndroidDevice.RunOnMain(() =>
                {
                    fuse.StartLocationUpdates(5000);
                    fuse.StopLocationUpdates();
                    fuse.StartLocationUpdates(5000);
                });
                AndroidDevice.WaitForIdle();
                AndroidDevice.SetLocation(10.7801, 106.7002);
                // The exact double comparison holds only if the latitude set here is reported
                // unchanged.
                AppFixture.WaitFor(() => heard == 10.7801);
            }
            finally
            {
                fuse.LocationChanged -= listener;
            }
        }

        [Fact]
        public async Task ScreenshotIsWrittenAsAPngToTheAppsFilesFolder()
        {
            var files = (FileSystemAndroid)DependencyService.Get<IFileSystem>();
            // CaptureAndSaveAsync reports the saved path through a callback, and the completion
            // source turns it into an awaitable value.
            var saved = new TaskCompletionSource<string>();
            await files.CaptureAndSaveAsync("trip-receipt.png", path => saved.SetResult(path));

            // The reported path is a content URI. The bytes are read from the device's external
            // DCIM folder and must start with the PNG signature.
            Assert.StartsWith("content://", await saved.Task);
            var png = File.ReadAllBytes(Path.Combine(AndroidDevice.FilesDir, "external", "DCIM", "trip-receipt.png"));
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));

            // Before Android 10 the PNG is a file of its own: saved again under its name, it is replaced.
            AndroidVersion.SdkInt = 28;
            try
            {
                var sizes = new List<long>();
                // At SDK 28, two saves under the same name report file paths whose sizes match,
                // because the second save replaces the first.
                for (var i = 0; i < 2; i++)
                {
                    var path = new TaskCompletionSource<string>();
                    await files.CaptureAndSaveAsync("trip-receipt.png", path.SetResult);
                    sizes.Add(new FileInfo(await path.Task).Length);
                }
                Assert.Equal(sizes[0], sizes[1]);
            }
            finally
            {
                AndroidVersion.SdkInt = (int)Android.OS.Build.VERSION.SdkInt;
            }

            var properties = Path.Combine(AndroidDevice.FilesDir, "app.properties");
            File.WriteAllText(properties, "# app\nhost=127.0.0.1\nport: 5080\n");
            Assert.Equal(new Dictionary<string, string> { ["host"] = "127.0.0.1", ["port"] = "5080" }, files.LoadProperties(properties));
        }

        [Fact]
        public void BackspaceIsReportedOnlyOnAnEmptyEntry()
        {
            // Delete on a non-empty entry is not reported. After the text is cleared, only the
            // key-down Delete counts, so one Up and one Down give a single report.
            var entry = new BackspaceListenerEntry { Text = "4" };
            var pressed = 0;
            entry.BackspacePressed += (sender, e) => pressed++;
            AndroidDevice.RunOnMain(() =>
            {
                // The key events go straight to the native view of the entry's renderer, on the
                // main thread.
                var renderer = Platform.GetRenderer(entry);
                renderer.View.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Del));
                Assert.Equal(0, pressed);
                entry.Text = string.Empty;
                renderer.View.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Del));
                renderer.View.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Del));
            });
            Assert.Equal(1, pressed);
        }
    }
}
