/*
 * Builds a circular map control around one centred label. The icon properties are copied straight
 * onto that label, and Size drives both the glyph's font size and the frame's square dimensions
 * through ApplySize. The frame keeps zero padding and a corner radius of half its side, so it
 * renders as a white shadowed circle whatever Size is.
 */
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A round white button over the map that shows one icon glyph (tap it through its GestureRecognizers).</summary>
    public class MapButton : Frame
    {
        /// <summary>Space between the glyph and the button's edge.</summary>
        private const double Inset = 10;

        /// <summary>
        /// IconText, IconColor and FontFamily only mirror into _icon; the label holds what is
        /// actually drawn.
        /// </summary>
        public static readonly BindableProperty IconTextProperty =
            BindableProperty.Create(nameof(IconText), typeof(string), typeof(MapButton),
                propertyChanged: (bindable, oldValue, newValue) => ((MapButton)bindable)._icon.Text = (string)newValue);

        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(MapButton), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((MapButton)bindable)._icon.TextColor = (Color)newValue);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(MapButton),
                propertyChanged: (bindable, oldValue, newValue) => ((MapButton)bindable)._icon.FontFamily = (string)newValue);

        /// <summary>The glyph's size; the button is this plus its inset on each side.</summary>
        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(double), typeof(MapButton), 24d,
                propertyChanged: (bindable, oldValue, newValue) => ((MapButton)bindable).ApplySize());

        private readonly Label _icon;

        public MapButton()
        {
            _icon = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Zero padding lets the label's own centring place the glyph in the middle of the full
            // square.
            Padding = 0;
            HasShadow = true;
            BackgroundColor = Color.White;
            Content = _icon;
            // Applied once here because the default Size of 24 never raises propertyChanged.
            ApplySize();
        }

        public string IconText
        {
            get => (string)GetValue(IconTextProperty);
            set => SetValue(IconTextProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public string FontFamily
        {
            get => (string)GetValue(FontFamilyProperty);
            set => SetValue(FontFamilyProperty, value);
        }

        public double Size
        {
            get => (double)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        private void ApplySize()
        {
            // For the default Size of 24, side = 24 + 2 * 10 = 44, so the button is 44 by 44 with
            // a corner radius of 22, a full circle.
            var side = Size + 2 * Inset;
            _icon.FontSize = Size;
            WidthRequest = side;
            HeightRequest = side;
            // Half the side makes the rounded corners meet. The cast is needed because
            // Frame.CornerRadius is a float.
            CornerRadius = (float)(side / 2);
        }
    }
}
