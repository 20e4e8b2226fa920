/*
 * Shows one centred line of alert text in a padded label that fills the view, and turns a tap on
 * the view into a run of the bound Command. Text, colour and size are bindable, and each change is
 * copied straight into the inner label by that property's change callback.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A bar of alert text across the top of a page that runs Command when tapped.</summary>
    public class AlertView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(AlertView),
                propertyChanged: (bindable, oldValue, newValue) => ((AlertView)bindable)._text.Text = (string)newValue);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(AlertView), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((AlertView)bindable)._text.TextColor = (Color)newValue);

        /// <summary>
        /// The default -1 is never pushed to the label, because a change callback runs only when a
        /// value differs from the default; until TextSize is set, the label keeps its own font
        /// size.
        /// </summary>
        public static readonly BindableProperty TextSizeProperty =
            BindableProperty.Create(nameof(TextSize), typeof(double), typeof(AlertView), -1d,
                propertyChanged: (bindable, oldValue, newValue) => ((AlertView)bindable)._text.FontSize = (double)newValue);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(AlertView));

        private readonly Label _text;

        public AlertView()
        {
            _text = new Label
            {
                Padding = new Thickness(10, 5),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Content = _text;
            // The recognizer sits on the whole view rather than on the label, so a tap anywhere
            // inside the view's bounds counts.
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

        public double TextSize
        {
            get => (double)GetValue(TextSizeProperty);
            set => SetValue(TextSizeProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        private void OnTapped()
        {
            // A null Command, or one whose CanExecute(null) is false, makes the tap do nothing; no
            // parameter is ever passed.
            if (Command != null && Command.CanExecute(null)) Command.Execute(null);
        }
    }
}
