/*
 * Constants for fonts, glyphs, text sizes and image file names. Most values are aliases of the
 * core resources: FontFamilyCore's first two names resolve through FontFamily to the core ones.
 * FontAwesome6Solid, FontJalbeTorLight, Micro and the literal file names stand on their own.
 * Because all are const, each value is copied into every assembly that uses it at build time, so
 * any change needs those assemblies rebuilt.
 */
namespace Shared.Business.Resources
{
    /// <summary>The booking pages' fonts: the core's.</summary>
    public static class FontFamily
    {
        public const string FontAwesome5ProLight = Core.Resources.FontFamily.FontAwesome5ProLight;
        public const string FontAwesome5Solid = Core.Resources.FontFamily.FontAwesome5Solid;
    }

    /// <summary>The icon fonts by their partner names.</summary>
    public static class FontFamilyCore
    {
        /// <summary>
        /// These are aliases of the FontFamily aliases, so a change to the core's value reaches
        /// both classes.
        /// </summary>
        public const string FontAwesome5ProLight = FontFamily.FontAwesome5ProLight;
        public const string FontAwesome5Solid = FontFamily.FontAwesome5Solid;
        public const string FontAwesome6Solid = "FontAwesome6Solid";
        public const string FontJalbeTorLight = "FontJalbeTorLight";
    }

    /// <summary>Glyphs of the icon fonts.</summary>
    public static class FontCore
    {
        public const string close = "\uF00D";
        public const string back = "\uF060";
        public const string location = "\uF601";
        public const string point = "\uF3C5";
    }

    /// <summary>The booking pages' text sizes: the core's.</summary>
    public static class FontDimen
    {
        public const double Medium = Core.Resources.FontDimen.Medium;
        public const double MediumPlus = Core.Resources.FontDimen.MediumPlus;
        /// <summary>
        /// Micro is the only size here that is fixed rather than taken from the core.
        /// </summary>
        public const double Micro = 10;
        public const double Small = Core.Resources.FontDimen.Small;
        public const double SmallPlus = Core.Resources.FontDimen.SmallPlus;
        public const double Body = Core.Resources.FontDimen.Body;
    }

    /// <summary>The booking pages' images (file names).</summary>
    public static class Images
    {
        public const string IcRouteTaxi = "ic_route_taxi.png";
        public const string IcRouteDefault = "ic_route_default.png";
        /// <summary>
        /// The core's marker file name; the add-favourite modal uses it for its centre marker.
        /// </summary>
        public const string IcMarkerStart = Core.Resources.Images.IcMarkerStart;
        public const string IcCallCompanyLogo = "ic_call_company_logo.png";
        public const string IcUserHandUp = "ic_user_hand_up.png";
        public const string IcAboutLogo = "logo.png";
    }
}
