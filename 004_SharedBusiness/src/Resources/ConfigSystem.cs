namespace Shared.Business.Resources
{
    /// <summary>
    /// The app's fixed web links; each is empty.
    /// </summary>
    public static class ConfigSystem
    {
        public static string ElectronicContactNewLink => string.Empty;

        /// <summary>The start of the terms-of-use link, before the web domain (SessionStore.Net.Admin).</summary>
        public static string TermOfUserUrl => string.Empty;
    }
}
