namespace Shared.Business.Resources
{
    /// <summary>
    /// The booking app's texts, by key.
    /// </summary>
    public static class Strings
    {
        public const string Alert = "Notice";
        public const string BoardingTitle1 = "Book a ride in a few taps";
        public const string BoardingTitle2 = "Pick the vehicle that suits you";
        public const string BoardingTitle3 = "See the price before you book";
        public const string BoardingTitle4 = "Follow your driver on the map";
        public const string BoardingTitle5 = "Pay your way and ride safely";
        public const string BtnCall = "Call";
        public const string BtnFinish = "Exit";
        public const string BtnRestart = "Restart";
        public const string BtnUpdate = "Update";
        public const string GpsNotEnabled = "Location (GPS) is turned off. Please turn it on to continue.";
        public const string LocationPermissionAlert = "The app needs your location to find your pickup point. Please allow it.";
        public const string NotNetwork = "No network connection. Please check Wi-Fi or mobile data, or call us to book a ride.";
        public const string PermissionSettingsAlert = "The app needs this permission to work. Please allow it in the app settings.";
        public const string SyncDataFail = "Could not load data from the server. Please try again.";
        public const string ThankYouContent = "Thank you for riding with us. We hope to see you again soon.";
        public const string ThankYouTitle = "Thank you";
        public const string UpdateSoftware = "A new version of the app is available. Please update to continue.";
        public const string UpdatingSoftware = "The system is being upgraded. Please try again later, or call us to book a ride.";
    }
}
