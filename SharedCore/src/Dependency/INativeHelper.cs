using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Shared.Core.Model;

namespace Shared.Core.Dependency
{
    /// <summary>The phone's own services: versions, device key, settings screens, keyboard, screen,
    /// permissions and other apps.</summary>
    public interface INativeHelper
    {
        event EventHandler BackgroundAppReceived;

        int TargetSdkVersion { get; }

        int BuildSdkVersion { get; }

        string GetAppVersionName();

        int GetAppVersionCode();

        string GetOsVersion();

        int GetSdkVerion();

        string GetDeviceType();

        /// <summary>Item1 true: a new random key (no hardware id could be read).</summary>
        Tuple<bool, string> GetDeviceKey();

        void RemoveDeviceKey();

        bool OpenWifiSettings(int requestId);

        bool OpenRoamingSetting(int requestId, Action<bool> callback);

        bool OpenBluetoothSettings();

        /// <summary>Opens the app-details settings screen of the package (this app when empty).</summary>
        void OpenAppSetting(string packageName = null);

        void CheckPermissions(string[] permissions, Action<PermissionState> callback, int requestAppSetting);

        bool IsPermissWriteExternalStorage();

        void SetStatusBarColor(Xamarin.Forms.Color color);

        void RetriveImageFromLocation(string location, Xamarin.Forms.Image image);

        void CloseKeyboard();

        bool IsSettingCanWrite();

        bool CheckWriteSettingPermission();

        bool CanDrawOverlays();

        void OpenOverDislaySetting();

        void RestartActivity();

        void RemoveActivityResultListener(string key);

        void OpenAppStore(string appId);

        void FinishActivity();

        bool IsPowerSaveMode();

        void OpenPowerSaveModeSetting();

        bool IsEnableMockLocation();

        void OpenDeveloperSetting();

        List<ApplicationInformation> GetAppPermissionMockLocation();

        void KeepScreenOn(bool isOn);

        void KillAllApp(string[] apps, bool isKill);

        bool IsAndroidGo();

        string GetDatabasePath(string databaseName);

        void NextToBackgroundApp();

        Task<bool> IsLocationPermissions(bool isBackground);
    }
}
