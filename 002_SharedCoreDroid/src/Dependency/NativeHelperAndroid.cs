/*
 * Carries out device queries and system-screen launches for the shared Xamarin.Forms code on
 * Android: app and OS versions, a device identifier, permission and settings checks, window
 * changes and process control. Most calls use the activity in front at that moment, while package
 * and settings queries go through the application context held since construction. Settings
 * screens are opened with StartActivityForResult and fixed request codes (2, 5, 6, 8, 9, or a code
 * the caller supplies) so the activity's result handling can tell them apart. AndroidVersion
 * checks gate the version-dependent APIs and return a fixed answer on older systems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Shared.Core.Log;
using Shared.Core.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Essentials;
using ApplicationInfo = Shared.Core.Model.ApplicationInformation;
using Uri = Android.Net.Uri;
using Color = Xamarin.Forms.Color;
using Platform = Xamarin.Essentials.Platform;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.Dependency.NativeHelperAndroid))]

namespace Shared.Core.Droid.Dependency
{
    /// <summary>
    /// Android implementation of INativeHelper. It captures the app context and the device RAM
    /// size once, at construction; the activity is the one in front at each call.
    /// </summary>
    public class NativeHelperAndroid : Shared.Core.Dependency.INativeHelper
    {
        private readonly Context _context;
        /// <summary>
        /// Read on every access, so it follows the foreground activity; the cast throws if that
        /// activity is not a BaseActivity.
        /// </summary>
        private BaseActivity _activity => (BaseActivity)Platform.CurrentActivity;
        /// <summary>
        /// Total RAM in MiB, measured once; 0 when the activity manager is unavailable.
        /// </summary>
        private readonly long _totalMemory;
        private readonly TelephonyManager _telephonyManager;

        public NativeHelperAndroid()
        {
            _context = Xamarin.Essentials.Platform.AppContext;
            _totalMemory = GetSizeRam();
            _telephonyManager = (TelephonyManager)Xamarin.Essentials.Platform.AppContext.GetSystemService(Context.TelephonyService);
        }

        /// <summary>
        /// Runs from the constructor, so an activity must already be in front. TotalMem is in
        /// bytes: 3221225472 / 1048576 = 3072 MiB.
        /// </summary>
        private long GetSizeRam()
        {
            var manager = (ActivityManager)_activity.GetSystemService(Context.ActivityService);
            if (manager == null)
            {
                return 0;
            }

            var mi = new ActivityManager.MemoryInfo();
            manager.GetMemoryInfo(mi);
            return mi.TotalMem / 1048576L;
        }

        public string GetAppVersionName()
        {
            return _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionName;
        }

        public int GetAppVersionCode()
        {
            return _context.PackageManager.GetPackageInfo(_context.PackageName, 0).VersionCode;
        }

        public string GetOsVersion()
        {
            return Build.VERSION.Release;
        }

        public int GetSdkVerion()
        {
            return (int)Build.VERSION.SdkInt;
        }

        public string GetDeviceType()
        {
            return Build.Device;
        }

        /// <summary>
        /// When Item1 is false, Item2 is a hardware IMEI or device id. When Item1 is true, Item2 is
        /// a new random GUID that differs on every call, and Android 10 and later always get this
        /// form.
        /// </summary>
        public Tuple<bool, string> GetDeviceKey()
        {
            Tuple<bool, string> response;
            try
            {
                if (AndroidVersion.Q)
                {
                    response = CreateIMeiForQ();
                }
                else
                {
                    // Oreo and later use GetImei and older systems use GetDeviceId, trying slot 0
                    // before slot 1. A blank result, or any exception thrown while reading, falls
                    // back to a GUID.
                    var imei = AndroidVersion.Oreo ?
                                   _telephonyManager.GetImei(0) ?? _telephonyManager.GetImei(1)
                                   : _telephonyManager.GetDeviceId(0) ?? _telephonyManager.GetDeviceId(1);
                    if (string.IsNullOrWhiteSpace(imei))
                    {
                        response = CreateIMeiForQ();
                    }
                    else
                    {
                        response = new Tuple<bool, string>(false, imei);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Debug($"GetImei Exception {e.Message}");
                response = CreateIMeiForQ();
            }

            Logger.Debug($"GetIMEI=={response}");
            return response;
        }

        public void RemoveDeviceKey()
        {
        }

        private Tuple<bool, string> CreateIMeiForQ()
        {
            return new Tuple<bool, string>(true, Guid.NewGuid().ToString());
        }

        /// <summary>
        /// Returns true once the screen is launched; the outcome arrives under requestId in the
        /// activity's result handler.
        /// </summary>
        public bool OpenWifiSettings(int requestId)
        {
            _activity.StartActivityForResult(new Intent(Android.Provider.Settings.ActionWifiSettings), requestId);
            return true;
        }

        public bool OpenRoamingSetting(int requestId, Action<bool> callback)
        {
            _activity.StartActivityForResult(
                new Intent(Android.Provider.Settings.ActionDataRoamingSettings),
                requestId);
            return true;
        }

        /// <summary>
        /// Returns true without opening anything when Bluetooth is already on; otherwise it opens
        /// the Bluetooth settings screen and still returns true.
        /// </summary>
        public bool OpenBluetoothSettings()
        {
            var adapter = (BluetoothManager)_context.GetSystemService(Context.BluetoothService);


            if (adapter.Adapter.IsEnabled)
            {
                return true;
            }

            var enableBtIntent = new Intent(Android.Provider.Settings.ActionBluetoothSettings);
            // Started from the application context, not the activity, so it needs a new task and
            // no result is delivered back.
            enableBtIntent.AddFlags(ActivityFlags.NewTask);
            _context.StartActivity(enableBtIntent);
            return true;
        }

        /// <summary>
        /// A blank packageName opens this app's own details page. The URI has the form
        /// package:&lt;name&gt;, and the result returns under request code 2.
        /// </summary>
        public void OpenAppSetting(string packageName)
        {
            var activity = this._activity;
            var intent = new Intent(Android.Provider
                .Settings.ActionApplicationDetailsSettings,
                Uri.Parse("package:" +
                          (string.IsNullOrWhiteSpace(packageName)
                              ? activity.PackageName
                              : packageName)));
            _activity.StartActivityForResult(intent, 2);
        }

        /// <summary>
        /// A new PermissionHelper is made for each call, so no state carries over between checks;
        /// requestAppSetting is passed through unchanged.
        /// </summary>
        public void CheckPermissions(string[] permissions, Action<Shared.Core.Dependency.PermissionState> callback, int requestAppSetting)
        {
            var checker = new PermissionHelper();
            checker.CheckPermissions(_activity, permissions, callback, requestAppSetting);
        }

        /// <summary>
        /// Before Marshmallow, storage permission is granted at install, so the method returns
        /// true.
        /// </summary>
        public bool IsPermissWriteExternalStorage()
        {
            return !AndroidVersion.Marshmallow ||
                   _activity.CheckSelfPermission(Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted;
        }

        public void SetStatusBarColor(Color color)
        {
            SetStatusBarColor(_activity, color);
        }

        /// <summary>
        /// Acts on Lollipop and later only. The window changes are posted to the main thread, and
        /// DrawsSystemBarBackgrounds must be set for the status-bar color to be drawn.
        /// </summary>
        public static void SetStatusBarColor(Activity activity, Color color)
        {
            if (!AndroidVersion.Lollipop)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() => {
                                               activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                                               activity.Window.SetStatusBarColor(color.ToAndroid());
                                           });
        }

        public async void RetriveImageFromLocation(string location, Xamarin.Forms.Image image)
        {
            image.Source = ImageSource.FromFile(location);
        }

        public void CloseKeyboard()
        {
            CloseKeyboard(_activity, "CloseKeyboard");
        }

        /// <summary>
        /// Hides the keyboard from the focused view if there is one, then sets StateAlwaysHidden so
        /// the keyboard stays hidden when the window regains focus.
        /// </summary>
        public static void CloseKeyboard(Activity activity, string prefix = "")
        {
            var inputManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            var inputMethodFocusView = activity.CurrentFocus;
            if (inputMethodFocusView != null)
            {
                inputManager.HideSoftInputFromWindow(inputMethodFocusView.WindowToken, HideSoftInputFlags.None);
            }

            activity.Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
        }

        /// <summary>
        /// Before Marshmallow, apps may write system settings without a grant, so the method
        /// returns true.
        /// </summary>
        public bool IsSettingCanWrite()
        {
            if (AndroidVersion.Marshmallow && !Android.Provider.Settings.System.CanWrite(_context))
            {
                Logger.Debug("setRotationScreenFromSettings not write setting");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false when writing is already allowed and nothing is opened. Returns true when
        /// it has opened this package's write-settings screen under request code 5.
        /// </summary>
        public bool CheckWriteSettingPermission()
        {
            if (IsSettingCanWrite())
            {
                return false;
            }

            var uri =
                Uri.Parse("package:" + _activity.PackageName);
            var intent =
                new Intent(Android.Provider.Settings.ActionManageWriteSettings,
                    uri);
            _activity.StartActivityForResult(intent, 5); // Request Write setting
            return true;
        }

        /// <summary>
        /// Before Marshmallow, overlays need no grant, so the method returns true.
        /// </summary>
        public bool CanDrawOverlays()
        {
            return !AndroidVersion.Marshmallow ||
                   Android.Provider.Settings.CanDrawOverlays(_context);
        }

        /// <summary>
        /// Does nothing before Marshmallow. If the overlay screen cannot be launched, the error is
        /// logged and not thrown.
        /// </summary>
        public void OpenOverDislaySetting()
        {
            if (!AndroidVersion.Marshmallow)
            {
                return;
            }

            try
            {
                //Request Draw over app
                var intent = new Intent(Android.Provider
                    .Settings.ActionManageOverlayPermission,
                    Uri.Parse("package:" + _activity.PackageName));
                _activity.StartActivityForResult(intent, 6); // open draw over setting
            }
            catch (Exception e)
            {
                Logger.Debug(e.ToString());
            }
        }

        /// <summary>
        /// Relaunches the app's launcher activity in a fresh task. ClearTask together with NewTask
        /// drops the existing back stack, Finish ends the current activity, and
        /// OverridePendingTransition(0, 0) suppresses the closing animation.
        /// </summary>
        public void RestartActivity()
        {
            var intent = _context.PackageManager
                .GetLaunchIntentForPackage(_context.PackageName);
            intent.AddFlags(ActivityFlags.ClearTop |
                            ActivityFlags.ClearTask |
                            ActivityFlags.NewTask);
            _activity.Finish();
            _activity.OverridePendingTransition(0, 0);
            _activity.StartActivity(intent);
        }

        public void RemoveActivityResultListener(string key)
        {
            _activity?.RemoveOnActivityResultListener(key);
        }

        public void OpenAppStore(string appId)
        {
            try
            {
                Launcher.OpenAsync("market://details?id=" + appId);
            }
            catch (Exception)
            {
                Launcher.OpenAsync("https://play.google.com/store/apps/details?id=" +
                                   appId);
            }
        }

        /// <summary>
        /// The activity is captured before the three-second delay, so the one in front at call time
        /// is finished even if another has come forward since.
        /// </summary>
        public async void FinishActivity()
        {
            var activity = _activity;
            await Task.Delay(3000);
            activity.Finish();
        }

        /// <summary>
        /// Returns false before Lollipop or when no PowerManager is available.
        /// </summary>
        public bool IsPowerSaveMode()
        {
            if (!AndroidVersion.Lollipop)
            {
                return false;
            }

            var mPowerManager = (PowerManager)_activity.GetSystemService(Context.PowerService);
            return mPowerManager?.IsPowerSaveMode ?? false;
        }

        /// <summary>
        /// ActionBatterySaverSettings needs Lollipop MR1 (API 22); the result returns under request
        /// code 8.
        /// </summary>
        public void OpenPowerSaveModeSetting()
        {
            if (!AndroidVersion.LollipopMr1)
            {
                return;
            }

            var intent =
                new Intent(Android.Provider
                    .Settings.ActionBatterySaverSettings);
            _activity.StartActivityForResult(intent, 8);
        }

        /// <summary>
        /// Reads the secure MockLocation flag only before Marshmallow, where 1 means enabled. On
        /// Marshmallow and later, or when the setting is missing, the method returns false.
        /// </summary>
        public bool IsEnableMockLocation()
        {
            try
            {
                // if device less than marshmallow allow can mock
                if (!AndroidVersion.Marshmallow)
                {
                    return Android.Provider.Settings.Secure.GetInt(_activity.ContentResolver,
                               Android.Provider.Settings.Secure.MockLocation) == 1;
                }
            }
            catch (Android.Provider.Settings.SettingNotFoundException e)
            {
                Logger.Debug(e);
            }

            return false;
        }

        /// <summary>
        /// If the developer settings screen cannot be started, the roaming settings screen opens
        /// instead under the same request code 9.
        /// </summary>
        public void OpenDeveloperSetting()
        {
            try
            {
                var intent =
                    new Intent(Android.Provider
                        .Settings
                        .ActionApplicationDevelopmentSettings);
                _activity.StartActivityForResult(intent, 9);
            }
            catch (Exception e)
            {
                Logger.Debug("", e);
                OpenRoamingSetting(9, null);
            }
        }

        /// <summary>
        /// Lists non-system apps whose manifest requests ACCESS_MOCK_LOCATION; requesting the
        /// permission is enough, and no grant is checked. Labels are loaded through the current
        /// activity's package manager.
        /// </summary>
        public List<ApplicationInfo> GetAppPermissionMockLocation()
        {
            return GetInstalledApps().Where(info =>
            {
                return HasAppPermission(info.PackageName,
                    Android.Manifest.Permission.AccessMockLocation);
            }).Select(info => new ApplicationInfo
            {
                Label = info.LoadLabel(_activity.PackageManager),
                PackageName = info.PackageName
            }).ToList();
        }

        /// <summary>
        /// Drops every app whose flags include System.
        /// </summary>
        private List<Android.Content.PM.ApplicationInfo> GetInstalledApps()
        {
            var packageManager = _activity.PackageManager;
            var installedAppInfos =
                packageManager.GetInstalledApplications(PackageInfoFlags.MetaData);
            return installedAppInfos.Where(info =>
            {
                var isSystemApp = (info.Flags & ApplicationInfoFlags.System) == ApplicationInfoFlags.System;
                return !isSystemApp;
            }).ToList();
        }

        /// <summary>
        /// Compares the name exactly, case-sensitively, against the package's requested
        /// permissions. A null list, or a package that is not installed, gives false.
        /// </summary>
        private bool HasAppPermission(string app, string permission)
        {
            try
            {
                var info = _context.PackageManager.GetPackageInfo(app,
                    PackageInfoFlags.Permissions);
                var requestedPermissions = info.RequestedPermissions;
                if (requestedPermissions != null)
                {
                    foreach (var perm in requestedPermissions)
                    {
                        if (perm.Equals(permission))
                        {
                            return true;
                        }
                    }
                }
            }
            catch (PackageManager.NameNotFoundException e)
            {
                Logger.Debug("", e);
            }

            return false;
        }

        public void KeepScreenOn(bool isOn)
        {
            if (isOn)
            {
                _activity.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
            }
            else
            {
                _activity.Window.ClearFlags(WindowManagerFlags.KeepScreenOn);
            }
        }

        /// <summary>
        /// With isKill set and a non-empty list, every installed app whose package name contains
        /// any entry as a substring is killed, system or not, and apps that match no entry are left
        /// alone. Otherwise only system apps other than this one are considered: isKill kills all
        /// of them, a non-empty list spares exact matches, and an empty or null list kills all of
        /// them. Example: with isKill false and apps {"a.b"}, system app a.b survives and a.b.c is
        /// killed. Any exception is logged and ends the loop.
        /// </summary>
        public void KillAllApp(string[] apps, bool isKill)
        {
            try
            {
                var packageManager = _activity.PackageManager;
                var installedAppInfos = packageManager.GetInstalledApplications(0);
                var am = (ActivityManager)_activity.GetSystemService(Context.ActivityService);
                if (am == null)
                {
                    return;
                }

                foreach (var info in installedAppInfos)
                {
                    if (isKill && apps != null && apps.Length > 0)
                    {
                        //This context Kill with App
                        foreach (var app in apps)
                        {
                            // An app that matches several entries is passed to
                            // KillBackgroundProcesses once for each match.
                            if (info.PackageName.Contains(app))
                            {
                                am.KillBackgroundProcesses(info.PackageName);
                            }
                        }
                    }
                    else if ((info.Flags & ApplicationInfoFlags.System) == ApplicationInfoFlags.System
                             && !info.PackageName.Equals(_activity.PackageName)
                    ) /*If System App*/
                    {
                        if (isKill)
                        {
                            am.KillBackgroundProcesses(info.PackageName);
                        }
                        else if (apps != null && apps.Length > 0)
                        {
                            //This Should not Kill These Apps
                            var isShouldKill = true;
                            foreach (var app in apps)
                            {
                                if (info.PackageName.Equals(app))
                                {
                                    isShouldKill = false;
                                    break;
                                }
                            }

                            if (isShouldKill)
                            {
                                am.KillBackgroundProcesses(info.PackageName);
                            }
                        }
                        else
                        {
                            //Kill All App
                            am.KillBackgroundProcesses(info.PackageName);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Debug("KillAllApp", e);
            }
        }

        /// <summary>
        /// Counts as a Go device on Android 8.1 or later with 1 to 1024 MiB of RAM. For example,
        /// 1024 gives true, 2048 gives false, and 0 (RAM unknown) gives false.
        /// </summary>
        public bool IsAndroidGo()
        {
            if (!AndroidVersion.OreoMr1)
            {
                return false;
            }

            return _totalMemory > 0 && _totalMemory <= 1024;
        }

        public event EventHandler BackgroundAppReceived;

        public string GetDatabasePath(string databaseName)
        {
            return _activity.GetDatabasePath(databaseName).ToString();
        }

        public void NextToBackgroundApp()
        {
        }

        public int TargetSdkVersion
        {
            get
            {
                var info = Xamarin.Essentials.Platform.AppContext.ApplicationInfo;
                // Falls back to 1 when the application info is unavailable.
                return (int?)info?.TargetSdkVersion ?? 1;
            }
        }

        public int BuildSdkVersion => (int)Build.VERSION.SdkInt;

        /// <summary>
        /// Background location is required only when isBackground is set, and only from Android 10,
        /// where it became a permission of its own. Before Marshmallow,
        /// permissions are granted at install, so the check returns true.
        /// </summary>
        public Task<bool> IsLocationPermissions(bool isBackground)
        {
            if (!AndroidVersion.Marshmallow)
            {
                return Task.FromResult(true);
            }

            var permissions = new[]
            {
                global::Android.Manifest.Permission.AccessFineLocation,
                global::Android.Manifest.Permission.AccessBackgroundLocation,
            };

            if (!isBackground || !AndroidVersion.Q)
            {
                permissions = new[]
                {
                    global::Android.Manifest.Permission.AccessFineLocation
                };
            }

            // Every listed permission must be granted; on Android 10 with isBackground set, fine
            // location alone gives false. This check reads Platform.CurrentActivity directly,
            // without the BaseActivity cast.
            var result = permissions.All(permission =>
                Platform.CurrentActivity.CheckSelfPermission(permission) == Permission.Granted);

            return Task.FromResult(result);
        }
    }
}
