using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A thin horizontal line that separates rows.</summary>
    public class HDivider : BoxView
    {
        public HDivider()
        {
            HeightRequest = 1;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            Color = Color.FromHex("#E0E0E0");
        }
    }
}
