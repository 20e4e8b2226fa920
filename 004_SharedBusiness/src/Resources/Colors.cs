/*
 * Holds the app's shared palette as static readonly Xamarin.Forms colors, which are set once when
 * the class is first used. Most are parsed from hex strings, two are taken from the core library's
 * palette, and black and white are the framework's built-in values.
 */
using Color = Xamarin.Forms.Color;

namespace Shared.Business.Resources
{
    //Press refactor -> add colors in the box
    //https://www.materialpalette.com/cyan/cyan
    public static class Colors
    {
        public static readonly Color ColorGrayDark = Color.FromHex("#696969");
        /// <summary>
        /// The empty-date-field color further down has the same hex value, but it is a separate
        /// field, so editing one leaves the other unchanged.
        /// </summary>
        public static readonly Color ColorGray = Color.FromHex("#989898");
        public static readonly Color ColorGrayLight = Color.FromHex("#F3F6FF");

        /// <summary>
        /// Taken from the core library's palette, so a change there changes this too; PrimaryLight
        /// works the same way.
        /// </summary>
        public static readonly Color Primary = Shared.Core.Resources.Colors.Primary;
        public static readonly Color PrimaryDark = Color.FromHex("#00ACC1");
        public static readonly Color PrimaryVeryDark = Color.FromHex("#D80E10");
        public static readonly Color PrimaryLight = Shared.Core.Resources.Colors.PrimaryLight;

        public static readonly Color ColorBlackFull = Color.Black;
        /// <summary>The text of an empty date field.</summary>
        public static readonly Color GalteTixColorGray = Color.FromHex("#989898");
        public static readonly Color BookingButton = Color.FromHex("#ffc800");
        public static readonly Color BookingButtonDark = Color.FromHex("#FF8F00");
        public static readonly Color TextColorDark = Color.FromHex("#212121");
        /// <summary>A favourite's star.</summary>
        public static readonly Color ColorYellowMain = Color.FromHex("#FFC107");
        public static readonly Color White = Color.White;
        public static readonly Color ColorRed = Color.FromHex("#E53935");
        public static readonly Color TextColorGray = Color.FromHex("#757575");
        /// <summary>A tab that is not the one shown.</summary>
        public static readonly Color JalbeTorMenuInActive = Color.FromHex("#9E9E9E");

    }
}
