namespace Shared.Business.Resources
{
    /// <summary>Texts that are names rather than words to translate.</summary>
    public static class StringExtended
    {
        public const string AppName = "TordeNex";
    }
}
