using System;
using System.Globalization;
using Xamarin.Forms;

namespace Shared.Core.Converter
{
    /// <summary>Turns true into false and false into true, both ways (e.g. to show a view while a flag is off).</summary>
    public class InvertBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            !(value is bool flag && flag);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            !(value is bool flag && flag);
    }

    /// <summary>True when the value is a list with at least one item.</summary>
    public class ListNotEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is System.Collections.IEnumerable items && items.GetEnumerator().MoveNext();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }

    /// <summary>A flag as a colour: Active when on, InActive when off.</summary>
    public class ActiveColorConverter : IValueConverter
    {
        public Color Active { get; set; }

        public Color InActive { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool active && active ? Active : InActive;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is Color color && color == Active;
    }

    /// <summary>A row's height from a flag: true gives Auto (the content's height), false none.</summary>
    public class VisibilityGridAutoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is bool visible && visible ? GridLength.Auto : new GridLength(0);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
