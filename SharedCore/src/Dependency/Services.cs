using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;

namespace Shared.Core.Dependency
{
    public enum PermissionState
    {
        Granted,
        Denied
    }

    /// <summary>Names of the runtime permissions the app asks for.</summary>
    public static class Permission
    {
        public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
        public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
    }

    public enum CallbackStatus
    {
        Close,
        Error,
        Success
    }

    /// <summary>Starts the SMS Retriever, which hands the app an SMS that carries the app's hash.</summary>
    public interface IHashService
    {
        void StartSmsRetrieverReceiver();
    }

    /// <summary>SMS User Consent: the callback gets (allowed, message text) for the next SMS.</summary>
    public interface IListenToSmsRetriever
    {
        void RegisterSmsUserConsentApi(Action<bool, string> action);

        void UnregisterSmsUserConsentApi();
    }

    public interface IFileSystem
    {
        string InternalFolder { get; }

        string PublicExternalFolder { get; }

        string PathDirectoryDownloads { get; }

        Task CaptureAndSaveAsync(string fileName, Action<string> callback, string folderName = "");

        Dictionary<string, string> LoadProperties(string pathFile);
    }

    public interface INativePermission
    {
        bool CheckStatus(string permission);

        bool CheckStatus(IReadOnlyCollection<string> permissions);

        void Request(string[] permissions, Action<PermissionState> callback, int requestAppSetting);

        Task<Xamarin.Essentials.PermissionStatus> RequestAsync(string permission);
    }

    public interface ISfListViewService
    {
        void SetNestedScrollingEnabled(SfListView listView);
    }

    public interface ISharedPreference
    {
    }

    public interface ISpeechToText
    {
        Action<CallbackStatus, string> Callback { get; set; }

        void StartSpeechToText();
    }
}
