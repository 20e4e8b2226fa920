/*
 * Stacks a tab's icon, badge and caption vertically with no spacing. The icon and caption
 * properties pass straight through to the child views without being bindable. BadgeNumber is
 * bindable, and its change callback rewrites the badge label.
 */
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Form
{
    /// <summary>A tab of a bottom bar: its icon over its text, with a badge number when above 0.</summary>
    public class TabItemHeaderContent : StackLayout
    {
        /// <summary>
        /// The callback runs only when the value changes, so a badge left at the default 0 keeps
        /// its starting hidden state.
        /// </summary>
        public static readonly BindableProperty BadgeNumberProperty =
            BindableProperty.Create(nameof(BadgeNumber), typeof(int), typeof(TabItemHeaderContent), 0, propertyChanged: (tab, _, value) =>
            {
                var badge = ((TabItemHeaderContent)tab)._badge;
                badge.Text = value.ToString();
                // For example, 3 shows "3", while 0 or any negative count hides the badge.
                badge.IsVisible = (int)value > 0;
            });

        private readonly JIcon _icon = new JIcon { HorizontalOptions = LayoutOptions.Center };
        private readonly Label _text = new Label { HorizontalTextAlignment = TextAlignment.Center, FontSize = 10 };
        /// <summary>
        /// Starts hidden so that a tab whose BadgeNumber is never changed from 0 shows no badge.
        /// </summary>
        private readonly Label _badge = new Label { FontSize = 10, HorizontalOptions = LayoutOptions.Center, IsVisible = false };

        public TabItemHeaderContent()
        {
            Spacing = 0;
            Children.Add(_icon);
            Children.Add(_badge);
            Children.Add(_text);
        }

        public int BadgeNumber
        {
            get => (int)GetValue(BadgeNumberProperty);
            set => SetValue(BadgeNumberProperty, value);
        }

        public string IconText { get => _icon.TextIcon; set => _icon.TextIcon = value; }

        public string IconFontFamily { get => _icon.FontFamily; set => _icon.FontFamily = value; }

        public double IconSize { get => _icon.Size; set => _icon.Size = value; }

        public Color IconColor { get => _icon.Color; set => _icon.Color = value; }

        public string Text { get => _text.Text; set => _text.Text = value; }

        public Color TextColor { get => _text.TextColor; set => _text.TextColor = value; }
    }
}
