/*
 * Builds a shadowless frame holding a centred stack of two labels, an icon glyph and a text, and
 * runs Command when the frame is tapped while it is enabled. Every bindable property has a change
 * callback that writes its value into the matching inner view: text properties into the text
 * label, icon properties into the icon label, and Orientation into the stack. Values left at their
 * defaults are never pushed, so the inner views keep their constructor settings until a property
 * is set.
 */
using System.Windows.Input;
using Shared.Core.Resources;
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A button that shows an icon glyph beside (or above) its text and runs Command when tapped.</summary>
    public class IconTextButton : Frame
    {
        /// <summary>
        /// Null by default, so the text label starts empty.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(IconTextButton),
                propertyChanged: (bindable, oldValue, newValue) => ((IconTextButton)bindable)._text.Text = (string)newValue);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(IconTextButton), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTextButton)bindable)._text.TextColor = (Color)newValue);

        /// <summary>
        /// Maps onto the text label's FontAttributes only; the icon is not affected.
        /// </summary>
        public static readonly BindableProperty TextAttributesProperty =
            BindableProperty.Create(nameof(TextAttributes), typeof(FontAttributes), typeof(IconTextButton), FontAttributes.None,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTextButton)bindable)._text.FontAttributes = (FontAttributes)newValue);

        /// <summary>
        /// A null or empty IconText leaves the icon label in the stack, since it is never hidden.
        /// </summary>
        public static readonly BindableProperty IconTextProperty =
            BindableProperty.Create(nameof(IconText), typeof(string), typeof(IconTextButton),
                propertyChanged: (bindable, oldValue, newValue) => ((IconTextButton)bindable)._icon.Text = (string)newValue);

        /// <summary>
        /// Until this is set, the icon label uses its default font; glyph codes such as those in
        /// FontAwesome need one of the FontFamily fonts.
        /// </summary>
        public static readonly BindableProperty IconFontFamilyProperty =
            BindableProperty.Create(nameof(IconFontFamily), typeof(string), typeof(IconTextButton),
                propertyChanged: (bindable, oldValue, newValue) => ((IconTextButton)bindable)._icon.FontFamily = (string)newValue);

        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(IconTextButton), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTextButton)bindable)._icon.TextColor = (Color)newValue);

        /// <summary>Icon beside the text (Horizontal) or above it (Vertical).</summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(IconTextButton), StackOrientation.Horizontal,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTextButton)bindable)._row.Orientation = (StackOrientation)newValue);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(IconTextButton));

        private readonly StackLayout _row;
        private readonly Label _icon;
        private readonly Label _text;

        public IconTextButton()
        {
            // The icon uses the MediumPlus size (18) and the text uses Medium (16); neither size
            // is bindable here.
            _icon = new Label
            {
                FontSize = FontDimen.MediumPlus,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            _text = new Label
            {
                FontSize = FontDimen.Medium,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Spacing 8 separates icon and text whether they sit side by side or stacked, and the
            // row is centred both ways inside the frame.
            _row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 8,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Children = { _icon, _text }
            };
            // No shadow; the frame's other looks keep Frame's own defaults unless they are set.
            HasShadow = false;
            Content = _row;
            // The recognizer covers the whole frame, so taps on its padding or on the gap between
            // icon and text count too.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnTapped) });
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public FontAttributes TextAttributes
        {
            get => (FontAttributes)GetValue(TextAttributesProperty);
            set => SetValue(TextAttributesProperty, value);
        }

        public string IconText
        {
            get => (string)GetValue(IconTextProperty);
            set => SetValue(IconTextProperty, value);
        }

        public string IconFontFamily
        {
            get => (string)GetValue(IconFontFamilyProperty);
            set => SetValue(IconFontFamilyProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public StackOrientation Orientation
        {
            get => (StackOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        private void OnTapped()
        {
            // A tap does nothing when the frame is disabled, Command is null, or CanExecute(null)
            // is false; Execute gets null as its parameter.
            if (IsEnabled && Command != null && Command.CanExecute(null)) Command.Execute(null);
        }
    }
}
