namespace Shared.Core.Resources
{
    /// <summary>
    /// Font Awesome glyphs, shown with one of the FontFamily icon fonts.
    /// </summary>
    public static class FontAwesome
    {
        /// <summary>location-arrow.</summary>
        public const string LocationArrowOne = "\uf124";

        /// <summary>history.</summary>
        public const string History = "\uf1da";

        /// <summary>id-card.</summary>
        public const string IdCard = "\uf2c2";

        /// <summary>headset.</summary>
        public const string Headset = "\uf590";
    }
}
