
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
    }

    /// <summary>SMS User Consent.</summary>
    public interface IListenToSmsRetriever
    {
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

    public interface ISpeechToText
    {
    }
}
