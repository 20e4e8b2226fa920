namespace Shared.Business.Resources
{
    /// <summary>The booking pages' fonts: the core's.</summary>
    public static class FontFamily
    {
        public const string FontAwesome5ProLight = Core.Resources.FontFamily.FontAwesome5ProLight;
        public const string FontAwesome5Solid = Core.Resources.FontFamily.FontAwesome5Solid;
    }

    /// <summary>The booking pages' text sizes: the core's.</summary>
    public static class FontDimen
    {
        public const double Medium = Core.Resources.FontDimen.Medium;
        public const double MediumPlus = Core.Resources.FontDimen.MediumPlus;
    }

    /// <summary>The booking pages' images (file names).</summary>
    public static class Images
    {
        public const string IcRouteTaxi = "ic_route_taxi.png";
        public const string IcRouteDefault = "ic_route_default.png";
        public const string IcMarkerStart = Core.Resources.Images.IcMarkerStart;
        public const string IcCallCompanyLogo = "ic_call_company_logo.png";
    }
}
