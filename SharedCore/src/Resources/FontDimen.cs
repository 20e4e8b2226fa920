namespace Shared.Core.Resources
{
    /// <summary>
    /// The text sizes the views share (in device-independent units).
    /// </summary>
    public static class FontDimen
    {
        public const double Small = 12;
        public const double SmallPlus = 14;
        public const double Body = 14;
        public const double Medium = 16;
        public const double MediumPlus = 18;
        public const double ExtraLarge = 24;
    }
}
