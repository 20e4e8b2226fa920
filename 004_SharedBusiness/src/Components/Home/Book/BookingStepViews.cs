/*
 * Pieces of the booking fragment built in code. RouteSelection hosts the route tabs and listens
 * for their SelectedRoute message on the view model's behalf, passing each route to the booking
 * process. BookingHistoryView lists the saved addresses, turns a tapped one into the active
 * booking's destination, and then asks the view model to refresh its address text.
 */
using System;
using System.Linq;
using Shared.Business.Components.Branch.OldUI.Book;
using Shared.Business.Components.Home.Main;
using Shared.Business.Models;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Home.Book
{
    /// <summary>What a booking fragment is shown with: how it came (first load, or back from a later step).</summary>
    public class BookingFragmentParam
    {
        public BookingFragmentNavigationType NavigationType { get; set; }
    }

    /// <summary>The booking fragment's route choice: the region's route tabs; a tab tapped becomes the route.</summary>
    public class RouteSelection : ContentView
    {
        public RouteSelection(BookingFragmentViewModel viewModel, Action onChanged)
        {
            Content = new RouteSelectionTabs();
            // Unsubscribing first, with the view model as subscriber, keeps one handler per view
            // model when this view is built again. Without it, each rebuild would add another
            // handler, and one tab tap would change the route several times.
            MessagingCenter.Unsubscribe<RouteSelectionTabsVm, Route>(viewModel, "SelectedRoute");
            MessagingCenter.Subscribe<RouteSelectionTabsVm, Route>(viewModel, "SelectedRoute", (sender, route) =>
            {
                viewModel.BookingProcess.PressRouteTab(route);
                onChanged?.Invoke();
            });
        }
    }

    /// <summary>The places picked before (newest first); a tap makes one the destination.</summary>
    public class BookingHistoryView : StackLayout
    {
        public BookingHistoryView(BookingFragmentViewModel viewModel)
        {
            Spacing = 0;
            foreach (var history in AddressHistoryDao.GetAddressHistory())
            {
                var row = new StackLayout
                {
                    Padding = new Thickness(16, 8),
                    Spacing = 0,
                    Children =
                    {
                        new Label { Text = history.AddressName, FontAttributes = FontAttributes.Bold, IsVisible = !string.IsNullOrWhiteSpace(history.AddressName) },
                        new Label { Text = history.FormatAddress, FontSize = 12 }
                    }
                };
                // Each row's tap copies its own history entry into a new BaAddress for the
                // destination, because foreach gives every iteration its own captured history
                // variable.
                row.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() =>
                    {
                        SessionStore.ActiveBooked.DstAddress = new BaAddress
                        {
                            Name = history.AddressName, FormattedAddress = history.FormatAddress, Lat = history.AddressLatitude, Lng = history.AddressLongitude
                        };
                        viewModel.UpdateAddressText();
                    })
                });
                Children.Add(row);
                // A divider follows every row, including the last.
                Children.Add(new HDivider { Color = Color.LightGray });
            }
        }
    }
}
