/*
 * A label that shows one icon-font glyph: TextIcon, Color and Size each copy their new value onto
 * the label's Text, TextColor or FontSize through a propertyChanged callback. The callbacks run
 * only when a value changes, so the defaults (null glyph, Color.Default, size -1) are never pushed
 * onto the label, and it keeps its own settings until a different value is set.
 */
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A label that shows one glyph of an icon font (set FontFamily to one of Resources.FontFamily).</summary>
    public class JIcon : Label
    {
        /// <summary>The glyph; sets Text.</summary>
        public static readonly BindableProperty TextIconProperty =
            BindableProperty.Create(nameof(TextIcon), typeof(string), typeof(JIcon),
                propertyChanged: (bindable, oldValue, newValue) => ((JIcon)bindable).Text = (string)newValue);

        /// <summary>The glyph's colour; sets TextColor.</summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(nameof(Color), typeof(Color), typeof(JIcon), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((JIcon)bindable).TextColor = (Color)newValue);

        /// <summary>The glyph's size; sets FontSize.</summary>
        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(double), typeof(JIcon), -1d,
                propertyChanged: (bindable, oldValue, newValue) => ((JIcon)bindable).FontSize = (double)newValue);

        public string TextIcon
        {
            get => (string)GetValue(TextIconProperty);
            set => SetValue(TextIconProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        /// <summary>
        /// Reading Size returns the stored bindable value, not FontSize, so a FontSize set directly
        /// on the label does not show up here.
        /// </summary>
        public double Size
        {
            get => (double)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }
    }
}
