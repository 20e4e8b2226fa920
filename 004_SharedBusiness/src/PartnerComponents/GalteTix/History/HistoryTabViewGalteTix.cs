using Xamarin.Forms;

namespace Shared.Business.PartnerComponents.GalteTix.History
{
    /// <summary>
    /// The plainest form of the GalteTix history tab: a view with its title as header, shown when
    /// isVisibleHeader. Its only caller passes null as the second argument, and nothing tells that
    /// argument's type, so it is taken as an object and kept unused.
    /// </summary>
    public class HistoryTabViewGalteTix : StackLayout
    {
        public HistoryTabViewGalteTix(bool isVisibleHeader, object option)
        {
            Children.Add(new Label { Text = "History", IsVisible = isVisibleHeader });
        }
    }
}
