using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>An image that can be tinted (Transparent: its own colours).</summary>
    public class JImage : Image
    {
        public static readonly BindableProperty TintColorProperty =
            BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(JImage), Color.Transparent);

        public Color TintColor
        {
            get => (Color)GetValue(TintColorProperty);
            set => SetValue(TintColorProperty, value);
        }
    }
}
