using Shared.Business.Components.History;

namespace Shared.Business.PartnerComponents.GalteTix.History
{
    /// <summary>
    /// The GalteTix history tab: the app's history of trips. Its only caller passes null as the
    /// second argument, and nothing tells that argument's type, so it is taken as an object and
    /// kept unused.
    /// </summary>
    public class HistoryTabViewGalteTix : HistoryView
    {
        public HistoryTabViewGalteTix(bool isVisibleHeader, object option) : base(isVisibleHeader)
        {
        }
    }
}
