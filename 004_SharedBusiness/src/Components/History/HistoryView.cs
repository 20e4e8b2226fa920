/*
 * Lists the customer's trips as rows built from a template and fed by HistoryViewModel, which
 * reads them from the backend's history service. The view makes itself the view model's binding
 * context and starts the first Load when it is built. Each row's Delete button passes its own
 * HistoryItem back, and the view model reads the list again with that trip's book code in
 * DeleteIDs, so a deletion and the refresh are one request. HistoryItem turns each reply entry
 * into four display strings.
 */
using System.Collections.Generic;
using System.Linq;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Connect.Http.ApiHistory;
using Shared.Core.Extender;
using Shared.Core.MVVM;
using Shared.Core.Utilities;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace Shared.Business.Components.History
{
    /// <summary>The customer's trips (OnlineHistoryV3), newest first: when, from and to, the driver, the fare; Delete hides one.</summary>
    public class HistoryView : StackLayout
    {
        public HistoryView(bool isVisibleHeader)
        {
            var viewModel = new HistoryViewModel();
            BindingContext = viewModel;
            Children.Add(new Label { Text = Strings.HistoryTitle, FontAttributes = FontAttributes.Bold, IsVisible = isVisibleHeader, Padding = 10 });
            var message = new Label { Padding = 10 };
            message.SetBinding(Label.TextProperty, nameof(HistoryViewModel.Message));
            Children.Add(message);
            var rows = new StackLayout();
            BindableLayout.SetItemTemplate(rows, new DataTemplate(() =>
            {
                var row = new StackLayout { Padding = 10 };
                // Each row holds one label per display string, in this order, and a null Driver
                // leaves its label empty.
                foreach (var path in new[] { nameof(HistoryItem.Time), nameof(HistoryItem.Route), nameof(HistoryItem.Driver), nameof(HistoryItem.Fare) })
                {
                    var label = new Label();
                    label.SetBinding(Label.TextProperty, path);
                    row.Children.Add(label);
                }

                var delete = new Button { Text = Strings.HistoryDelete, Command = viewModel.DeleteCommand };
                // The path "." hands the row's own HistoryItem to DeleteCommand as its parameter.
                delete.SetBinding(Button.CommandParameterProperty, ".");
                row.Children.Add(delete);
                return row;
            }));
            rows.SetBinding(BindableLayout.ItemsSourceProperty, nameof(HistoryViewModel.DataSet));
            Children.Add(rows);
            // The first load deletes nothing, since null gives an empty DeleteIDs list.
            viewModel.Load(null);
        }
    }

    public class HistoryViewModel : WaitListViewViewModel<HistoryItem>
    {
        public HistoryViewModel()
        {
            // Deleting reads the whole list again with the trip's book code, so the rows shown are
            // whatever the reply returns afterwards.
            DeleteCommand = new DelegateCommand<HistoryItem>(trip => Load(trip.BookCode), 500);
        }

        public DelegateCommand<HistoryItem> DeleteCommand { get; }

        /// <summary>Reads the trips; deleteBookCode (when given) is hidden first.</summary>
        public async void Load(string deleteBookCode)
        {
            // Without a network, no request is sent.
            if (!IsNetConnected())
            {
                SetNotNetwork();
                return;
            }

            await new OnlineHistoryV3Controller()
                .OnSubscribe(new HistoryRequestV3
                {
                    PhoneNumber = SessionStore.User.Phone,
                    Password = SessionStore.User.Password,
                    DeleteIDs = deleteBookCode == null ? new List<string>() : new List<string> { deleteBookCode }
                })
                .OnError((code, reply) => SetError(reply?.Message ?? Strings.HistoryEmpty))
                .OnFinish(RefreshComplete)
                .OnComplete(reply =>
                {
                    // A missing Histories list counts as empty. Other results are sorted by
                    // BookTime, newest first, so book times 300, 100 and 200 come out as 300, 200,
                    // 100.
                    var trips = reply.Histories ?? new List<HistoryParserOrder>();
                    if (trips.Count == 0) SetNoResult(Strings.HistoryEmpty);
                    else SetSuccess(trips.OrderByDescending(t => t.BookTime).Select(t => new HistoryItem(t)).ToObservableCollection());
                });
        }
    }

    /// <summary>A trip as the history shows it.</summary>
    public class HistoryItem
    {
        public HistoryItem(HistoryParserOrder trip)
        {
            BookCode = trip.BookCode;
            Time = trip.BookTime.ConvertLongToDayHour() + " · " + trip.Status.GetDescription();
            Route = $"{trip.FromAddress?.FormattedAddress} → {trip.ToAddress?.FormattedAddress}";
            // Driver is null when no driver name came, so a plate is never shown alone.
            Driver = string.IsNullOrWhiteSpace(trip.NameDrive) ? null : $"{trip.NameDrive} {trip.Plate}";
            // The cast to long drops any fractional part before FormatVndMoney.
            Fare = ((long)trip.TransportFee).FormatVndMoney();
        }

        public string BookCode { get; }
        public string Time { get; }
        public string Route { get; }
        public string Driver { get; }
        public string Fare { get; }
    }
}
