using System;
using System.Threading.Tasks;

namespace Shared.Core.Dependency
{
    /// <summary>The phone's own services: settings screens, permissions, status bar, restart, store.</summary>
    public interface INativeHelper
    {
        bool OpenWifiSettings(int requestId);

        /// <summary>Opens the app-details settings screen of the package (this app when empty).</summary>
        void OpenAppSetting(string packageName = null);

        void CheckPermissions(string[] permissions, Action<PermissionState> callback, int requestAppSetting);

        void SetStatusBarColor(Xamarin.Forms.Color color);

        void RestartActivity();

        void OpenAppStore(string appId);

        void FinishActivity();

        Task<bool> IsLocationPermissions(bool isBackground);
    }
}
