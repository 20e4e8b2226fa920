using Shared.Core.FcmApns;

namespace Shared.Core
{
    /// <summary>App-wide values kept in memory for the run.</summary>
    public class CoreStore
    {
        public static CoreStore Current { get; } = new CoreStore();

        public string AppName { get; set; }

        /// <summary>The push token (Firebase); set when a token arrives or is fetched.</summary>
        public string TokenFirebase { get; set; }

        /// <summary>The notification the app was opened from (cold start), for the first page to pick up.</summary>
        public NotificationEventArgs NotificationEventArgs { get; set; }
    }
}
