namespace Shared.Business.Resources
{
    /// <summary>
    /// The booking app's texts, by key.
    /// </summary>
    public static class Strings
    {
        public const string Alert = "Notice";
        public const string BtnCall = "Call";
        public const string BtnFinish = "Exit";
        public const string BtnRestart = "Restart";
        public const string BtnUpdate = "Update";
        public const string GpsNotEnabled = "Location (GPS) is turned off. Please turn it on to continue.";
        public const string NotNetwork = "No network connection. Please check Wi-Fi or mobile data, or call us to book a ride.";
        public const string PermissionSettingsAlert = "The app needs this permission to work. Please allow it in the app settings.";
        public const string SyncDataFail = "Could not load data from the server. Please try again.";
        public const string UpdateSoftware = "A new version of the app is available. Please update to continue.";
        public const string UpdatingSoftware = "The system is being upgraded. Please try again later, or call us to book a ride.";
    }
}
