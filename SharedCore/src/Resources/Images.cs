namespace Shared.Core.Resources
{
    /// <summary>
    /// The file names of the app's bundled images.
    /// </summary>
    public static class Images
    {
        /// <summary>The pin that marks the pickup point on the map.</summary>
        public const string IcMarkerStart = "ic_marker_start.png";
        public const string IcMarkerEnd = "ic_marker_end.png";

        /// <summary>The picture at the foot of the side menu.</summary>
        public const string BgMenu = "bg_menu.png";
    }
}
