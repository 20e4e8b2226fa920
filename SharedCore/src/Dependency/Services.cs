
namespace Shared.Core.Dependency
{
    public enum PermissionState
    {
        Granted,
        Denied
    }

    /// <summary>The runtime permissions the app asks for (named by the platform).</summary>
    public static class Permission
    {
    }

    public enum CallbackStatus
    {
        Close,
        Error,
        Success
    }

    /// <summary>The SMS Retriever, which hands the app an SMS that carries the app's hash.</summary>
    public interface IHashService
    {
        void StartSmsRetrieverReceiver();
    }

    /// <summary>SMS User Consent.</summary>
    public interface IListenToSmsRetriever
    {
        /// <summary>Waits for the next SMS; once the user lets the app read it, the action gets (true, text), else (false, "").</summary>
        void RegisterSmsUserConsentApi(System.Action<bool, string> action);

        void UnregisterSmsUserConsentApi();
    }

    public interface IFileSystem
    {
    }

    public interface INativePermission
    {
    }

    public interface ISfListViewService
    {
    }

    public interface ISharedPreference
    {
    }

    /// <summary>The speech recognizer: the callback gets Close at the start, then Success with the text heard (empty when cancelled) or Error.</summary>
    public interface ISpeechToText
    {
        System.Action<CallbackStatus, string> Callback { get; set; }

        void StartSpeechToText();
    }
}
