using Shared.Business.Components.Home.Confirm;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Branch.Delivery
{
    /// <summary>
    /// The multi-delivery order's confirmation, opened with what to do when the order goes to the
    /// cart or is booked now.
    /// </summary>
    public class OrderConfirmPage : LfContentPage
    {
        public OrderConfirmPage(ConfirmFragmentParam param)
        {
            Param = param;
        }

        public ConfirmFragmentParam Param { get; }
    }

    /// <summary>The cart button: an icon with the number of orders in it.</summary>
    public class ShoppingCardButton : Grid
    {
        public static readonly BindableProperty BadgeNumberProperty =
            BindableProperty.Create(nameof(BadgeNumber), typeof(int), typeof(ShoppingCardButton), 0,
                propertyChanged: (button, _, value) => ((ShoppingCardButton)button)._badge.Text = value.ToString());

        private readonly JIcon _icon = new JIcon { Size = 24 };
        private readonly Label _badge = new Label { FontSize = 10, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Text = "0" };

        public ShoppingCardButton()
        {
            Children.Add(_icon);
            Children.Add(_badge);
        }

        public int BadgeNumber
        {
            get => (int)GetValue(BadgeNumberProperty);
            set => SetValue(BadgeNumberProperty, value);
        }

        public Color IconColor
        {
            get => _icon.Color;
            set => _icon.Color = value;
        }

        public string IconText
        {
            get => _icon.TextIcon;
            set => _icon.TextIcon = value;
        }

        public string IconFontFamily
        {
            get => _icon.FontFamily;
            set => _icon.FontFamily = value;
        }
    }
}
