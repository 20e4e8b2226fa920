namespace Shared.Core.Resources
{
    /// <summary>
    /// Font Awesome glyphs, shown with one of the FontFamily icon fonts.
    /// </summary>
    public static class FontAwesome
    {
        /// <summary>location-arrow.</summary>
        public const string LocationArrowOne = "\uf124";
    }
}
