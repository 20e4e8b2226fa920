using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A thin vertical line that separates columns.</summary>
    public class VDivider : BoxView
    {
        public VDivider()
        {
            WidthRequest = 1;
            VerticalOptions = LayoutOptions.FillAndExpand;
            Color = Color.FromHex("#E0E0E0");
        }
    }
}
