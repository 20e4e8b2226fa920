/*
 * A Frame styled as a rounded booking button that shows a bold text and, beneath it, a smaller
 * time line that appears only when a time is set. Each label is filled by its bindable property's
 * change callback, and a tap runs whatever Command is bound.
 */
using System.Windows.Input;
using Shared.Business.Resources;
using Xamarin.Forms;

namespace Shared.Business.Components.Home.Book
{
    /// <summary>A booking button that shows its text and, under it, a time (such as when the car is booked for).</summary>
    public class BookingButtonWithTime : Frame
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(BookingButtonWithTime), propertyChanged: (b, _, v) => ((BookingButtonWithTime)b)._text.Text = (string)v);

        public static readonly BindableProperty TimeProperty =
            BindableProperty.Create(nameof(Time), typeof(string), typeof(BookingButtonWithTime), propertyChanged: (b, _, v) =>
            {
                var button = (BookingButtonWithTime)b;
                button._time.Text = (string)v;
                // A null or empty time hides the second line, so the button shrinks to the text
                // alone.
                button._time.IsVisible = !string.IsNullOrEmpty((string)v);
            });

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(BookingButtonWithTime));

        private readonly Label _text = new Label { TextColor = Color.White, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
        private readonly Label _time = new Label { TextColor = Color.White, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center, IsVisible = false };

        public BookingButtonWithTime()
        {
            BackgroundColor = Colors.BookingButton;
            CornerRadius = 8;
            Content = new StackLayout { Spacing = 0, Children = { _text, _time } };
            // Frame has no Command of its own, so a tap gesture forwards to the bound Command with
            // a null parameter. With no Command bound, the tap does nothing.
            GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Command?.Execute(null)) });
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Time
        {
            get => (string)GetValue(TimeProperty);
            set => SetValue(TimeProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
