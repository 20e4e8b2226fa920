// Stand-in for Syncfusion's SfListView (not served here): the list view, which shows one row per item
// of ItemsSource built from ItemTemplate (rebuilt when the source, the template or an observable
// source changes; with AllowSwiping, each row's RightSwipeTemplate content shows after it) and runs TapCommand with an ItemTappedEventArgs when a row is tapped; the scroll
// view inside it (Control.Helpers) and the DataSource ForEach and ToObservableCollection extensions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public class SfListView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: (list, _, __) => ((SfListView)list).BuildRows());

        public static readonly BindableProperty ItemSizeProperty = BindableProperty.Create(
            nameof(ItemSize), typeof(double), typeof(SfListView), 40d, propertyChanged: (list, _, __) => ((SfListView)list).BuildRows());

        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(
            nameof(TapCommand), typeof(ICommand), typeof(SfListView));

        private readonly StackLayout _rows = new StackLayout { Spacing = 0 };
        private Orientation _orientation;

        public SfListView() => Children.Add(_rows);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>A row's height, or its width when the list is horizontal.</summary>
        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        /// <summary>Run at a row tap with the row's ItemTappedEventArgs as parameter.</summary>
        public ICommand TapCommand
        {
            get => (ICommand)GetValue(TapCommandProperty);
            set => SetValue(TapCommandProperty, value);
        }

        public Orientation Orientation
        {
            get => _orientation;
            set
            {
                _orientation = value;
                BuildRows();
            }
        }

        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;

        public TouchGesture SelectionGesture { get; set; }

        public Color SelectionBackgroundColor { get; set; }

        public AutoFitMode AutoFitMode { get; set; }

        public bool IsScrollBarVisible { get; set; } = true;

        public bool AllowSwiping { get; set; }

        public bool IsScrollingEnabled { get; set; } = true;

        /// <summary>How the rows are laid out (a GridLayout puts SpanCount in a row; shown here one under the other).</summary>
        public LayoutBase LayoutManager { get; set; }

        /// <summary>The view above the rows.</summary>
        public DataTemplate HeaderTemplate { get; set; }

        /// <summary>The actions a row shows when swiped (bound to the row's item).</summary>
        public DataTemplate RightSwipeTemplate { get; set; }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems) oldItems.CollectionChanged -= list.OnItemsChanged;
            if (newValue is INotifyCollectionChanged newItems) newItems.CollectionChanged += list.OnItemsChanged;
            list.BuildRows();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildRows();

        private void BuildRows()
        {
            var horizontal = Orientation == Orientation.Horizontal;
            _rows.Orientation = horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
            _rows.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null) return;
            if (HeaderTemplate?.CreateContent() is View header) _rows.Children.Add(header);
            foreach (var item in ItemsSource)
            {
                var content = ItemTemplate.CreateContent();
                var row = content is ViewCell cell ? cell.View : content as View;
                if (row == null) continue;
                row.BindingContext = item;
                if (horizontal) row.WidthRequest = ItemSize;
                else if (AutoFitMode == AutoFitMode.None) row.HeightRequest = ItemSize;
                row.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnRowTapped(item)) });
                _rows.Children.Add(row);
                if (!AllowSwiping || !(RightSwipeTemplate?.CreateContent() is View swipe)) continue;
                swipe.BindingContext = item;
                _rows.Children.Add(swipe);
            }
        }

        /// <summary>Raised at a row tap (before TapCommand runs).</summary>
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        private void OnRowTapped(object item)
        {
            var args = new ItemTappedEventArgs { ItemData = item, ItemType = ItemType.Record };
            ItemTapped?.Invoke(this, args);
            if (TapCommand?.CanExecute(args) == true) TapCommand.Execute(args);
        }
    }

    public abstract class LayoutBase
    {
    }

    public class GridLayout : LayoutBase
    {
        public int SpanCount { get; set; } = 1;
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public object ItemData { get; set; }

        public ItemType ItemType { get; set; }
    }

    public enum ItemType
    {
        Record
    }

    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    public enum SelectionMode
    {
        None,
        Single,
        Multiple
    }

    public enum TouchGesture
    {
        Tap
    }

    /// <summary>None: rows are ItemSize high; DynamicHeight: rows take their content's height.</summary>
    public enum AutoFitMode
    {
        None,
        DynamicHeight,
        Height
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
