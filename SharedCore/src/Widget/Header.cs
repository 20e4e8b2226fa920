/*
 * Builds a top bar of fixed height 56 from a horizontal row: a 56-wide glyph icon on the left and
 * a bold, one-line title filling the rest. Each bindable property's change callback copies its new
 * value into the icon or the title, so both views follow their bindings directly. Only the icon
 * listens for taps; a tap runs Command with CommandParameter when Command allows it.
 */
using System.Windows.Input;
using Shared.Core.Resources;
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A page's top bar: an icon (e.g. the menu) that runs Command when tapped, and the page title.</summary>
    public class Header : ContentView
    {
        /// <summary>
        /// Title changes go straight to the title label; the default null is never pushed, so the
        /// label starts empty.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(Header),
                propertyChanged: (bindable, oldValue, newValue) => ((Header)bindable)._title.Text = (string)newValue);

        /// <summary>The icon's glyph, in the FontAwesome5ProLight font.</summary>
        public static readonly BindableProperty IconNameProperty =
            BindableProperty.Create(nameof(IconName), typeof(string), typeof(Header),
                propertyChanged: (bindable, oldValue, newValue) => ((Header)bindable)._icon.Text = (string)newValue);

        /// <summary>
        /// Colours only the title, while IconColor below colours only the icon. Until one is set,
        /// that label keeps its own colour, since a callback runs only when the value differs from
        /// Color.Default.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Header), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((Header)bindable)._title.TextColor = (Color)newValue);

        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(Header), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((Header)bindable)._icon.TextColor = (Color)newValue);

        /// <summary>Run with CommandParameter when the icon is tapped.</summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Header));

        /// <summary>
        /// The same value is passed to both CanExecute and Execute, so a command sees one value in
        /// both calls.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Header));

        private readonly JIcon _icon;
        private readonly Label _title;

        public Header()
        {
            // A width of 56 against the bar's height of 56 gives the icon a square tap area.
            _icon = new JIcon
            {
                FontFamily = FontFamily.FontAwesome5ProLight,
                Size = 22,
                WidthRequest = 56,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The recognizer is on the icon alone, so taps on the title do nothing.
            _icon.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnIconTapped) });
            // One line, cut with an ellipsis at its end, so a long title never grows the bar past
            // its fixed height.
            _title = new Label
            {
                FontSize = FontDimen.MediumPlus,
                FontAttributes = FontAttributes.Bold,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            HeightRequest = 56;
            // Spacing 0 puts the title right against the icon's 56-wide column, and the title's
            // FillAndExpand takes the leftover width.
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                Children = { _icon, _title }
            };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string IconName
        {
            get => (string)GetValue(IconNameProperty);
            set => SetValue(IconNameProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        private void OnIconTapped()
        {
            // With a null Command or CanExecute false, the tap is ignored.
            if (Command != null && Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
        }
    }
}
