namespace Shared.Business.Resources
{
    /// <summary>
    /// The app's fixed web links. Nothing in the repo or its config gives their values, so each
    /// is empty.
    /// </summary>
    public static class ConfigSystem
    {
        public static string ElectronicContactNewLink => string.Empty;
    }
}
