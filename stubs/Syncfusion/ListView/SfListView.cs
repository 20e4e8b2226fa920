// Stand-in for Syncfusion's SfListView (not served here): the list view type, the scroll view inside
// it (Control.Helpers) and the DataSource ForEach and ToObservableCollection extensions.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class SfListView : Grid
    {
    }
}

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    /// <summary>The scroll view that scrolls a list's rows.</summary>
    public class ExtendedScrollView : ScrollView
    {
    }

    public static class SfListViewHelper
    {
        private static readonly ConditionalWeakTable<SfListView, ExtendedScrollView> ScrollViews =
            new ConditionalWeakTable<SfListView, ExtendedScrollView>();

        /// <summary>The list's own scroll view (one per list).</summary>
        public static ExtendedScrollView GetScrollView(SfListView listView) =>
            ScrollViews.GetValue(listView, list => new ExtendedScrollView { Parent = list });
    }
}

namespace Syncfusion.DataSource.Extensions
{
    public static class EnumerableForEachExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source) action(item);
        }

        public static System.Collections.ObjectModel.ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) =>
            new System.Collections.ObjectModel.ObservableCollection<T>(source);
    }
}
