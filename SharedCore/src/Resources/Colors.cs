using Xamarin.Forms;

namespace Shared.Core.Resources
{
    /// <summary>
    /// The brand colours the parts share (a teal/cyan palette).
    /// </summary>
    public static class Colors
    {
        public static readonly Color Primary = Color.FromHex("#00BCD4");
        public static readonly Color PrimaryLight = Color.FromHex("#B2EBF2");
        /// <summary>The destination's colour.</summary>
        public static readonly Color Second = Color.FromHex("#FF5722");
    }
}
