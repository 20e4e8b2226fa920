using Xamarin.Forms;

namespace Shared.Business.Form
{
    /// <summary>The thin line between the pickup and the destination address rows.</summary>
    public class AddressDivider : BoxView
    {
        public AddressDivider()
        {
            HeightRequest = 1;
            Margin = new Thickness(40, 0, 10, 0);
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.Center;
            Color = Color.FromHex("#E0E0E0");
        }
    }
}
