/*
 * Turns off nested scrolling on the Android view behind an SfListView's inner scroll view. That
 * view is found through SfListViewHelper and the Forms renderer lookup.
 */
using Shared.Core.Dependency;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.Dependency.SfListViewServiceAndroid))]

namespace Shared.Core.Droid.Dependency
{
    public class SfListViewServiceAndroid : ISfListViewService
    {
        /// <summary>
        /// Keeps the scroll view from the latest call; each call replaces it.
        /// </summary>
        private ExtendedScrollView _extendedScrollView;
        public void SetNestedScrollingEnabled(SfListView listView)
        {
            _extendedScrollView = SfListViewHelper.GetScrollView(listView);
            var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(_extendedScrollView);
            renderer.View.NestedScrollingEnabled = false;
        }
    }
}
