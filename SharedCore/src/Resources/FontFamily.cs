namespace Shared.Core.Resources
{
    /// <summary>
    /// The icon fonts the views use, by the name (alias) the platform registers each font under.
    /// </summary>
    public static class FontFamily
    {
        public const string FontAwesome5ProLight = "FontAwesome5ProLight";
        public const string FontAwesome5Solid = "FontAwesome5Solid";
    }
}
