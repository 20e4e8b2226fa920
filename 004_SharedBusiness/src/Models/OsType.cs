namespace Shared.Business.Models
{
    /// <summary>The phone's operating system, as sent to the server (the sync requests' OsType).</summary>
    public enum OsType
    {
        Android = 1,
        iOS = 2
    }

    public static class ModelUtils
    {
        /// <summary>The OS this app runs on: the app ships with an Android head only.</summary>
        public static OsType OsType => OsType.Android;
    }
}
