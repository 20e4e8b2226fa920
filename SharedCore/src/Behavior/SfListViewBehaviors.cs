using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace Shared.Core.Behavior
{
    /// <summary>
    /// Keeps a list inside a scroll view as high as its rows (the list does not scroll itself):
    /// its height follows the rows' height.
    /// </summary>
    public class SfListViewBehaviors : Behavior<SfListView>
    {
        protected override void OnAttachedTo(SfListView list)
        {
            base.OnAttachedTo(list);
            list.IsScrollingEnabled = false;
        }
    }
}
