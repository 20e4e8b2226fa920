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
    }
}
