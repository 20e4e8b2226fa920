using System;
using Xamarin.Forms;

namespace Shared.Core.Widget.datepicker
{
    /// <summary>A date picker opened on demand: Show puts it on a date and hands the next date picked to the action.</summary>
    public class SfDatePicker : DatePicker
    {
        private Action<DateTime> _onPicked;

        public SfDatePicker()
        {
            DateSelected += (sender, args) => _onPicked?.Invoke(args.NewDate);
        }

        public void Show(DateTime date, Action<DateTime> onPicked)
        {
            _onPicked = onPicked;
            Date = date;
            IsVisible = true;
        }

        public DateTime GetDateTimeSelected(DateTime date) => date.Date;
    }
}
