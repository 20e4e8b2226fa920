namespace Shared.Core.Resources
{
    /// <summary>
    /// The core's texts, by key.
    /// </summary>
    public static class Strings
    {
        public const string NoResult = "No result";
        public const string SNotServerInFor = "Could not get information from the server. Please try again.";
        public const string ApiNotFound = "This service is not available";
        public const string Waiting = "Please wait...";
        public const string BtnOk = "OK";
        public const string BtnCancel = "Cancel";
        public const string BtnSetting = "Settings";
        public const string NotNetwork = "No network connection.";

        /// <summary>Folder (under the app's files folder) that holds the log files.</summary>
        public const string LogFolder = "Logs";
    }
}
