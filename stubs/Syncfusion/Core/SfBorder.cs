// Stand-in for Syncfusion's SfBorder (not served here): a content view with a border (colour, width,
// corners, shadow). Nothing is drawn; its content shows as usual.
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    public class SfBorder : ContentView
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(SfBorder), Color.Default);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public double BorderWidth { get; set; }

        public double CornerRadius { get; set; }

        public bool HasShadow { get; set; }

        public Color ShadowColor { get; set; }
    }
}
