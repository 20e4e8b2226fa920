/*
 * Makes a tappable text control out of a frame. The frame's content is one centred label, and the
 * text, colour, size and attributes properties read and write that label directly. Only Command is
 * bindable, and a tap recognizer on the frame runs it.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A button drawn as a frame with a text; a tap runs Command.</summary>
    public class TextButton : Frame
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(TextButton));

        private readonly Label _label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public TextButton()
        {
            Content = _label;
            // Command is read at tap time, so replacing it later needs no rewiring. It runs with a
            // null parameter, and with no Command set a tap does nothing.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Command?.Execute(null)) });
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// These are plain properties that forward to _label, not BindableProperties, so they can
        /// be set but not bound.
        /// </summary>
        public string Text
        {
            get => _label.Text;
            set => _label.Text = value;
        }

        public Color TextColor
        {
            get => _label.TextColor;
            set => _label.TextColor = value;
        }

        public double TextSize
        {
            get => _label.FontSize;
            set => _label.FontSize = value;
        }

        public FontAttributes TextAttributes
        {
            get => _label.FontAttributes;
            set => _label.FontAttributes = value;
        }
    }
}
