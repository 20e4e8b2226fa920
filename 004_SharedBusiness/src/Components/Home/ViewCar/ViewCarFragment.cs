/*
 * Shows the car search after a booking is sent. The view model has the next-fragment strategy
 * create the TCP process, starts the booking, and turns each received step into the status, driver
 * and plate text that the fragment binds to. Leaving the fragment stops the process and closes its
 * channel.
 */
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Home.ViewCar.TcpProcess;
using Shared.Business.Resources;
using Shared.Connect.Tcp;
using Shared.Connect.Tcp.Reader;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Home.ViewCar
{
    /// <summary>The car search of the booking made: the step, then the car that took it (driver, phone, plate).</summary>
    public class ViewCarFragment : MainGrid
    {
        public ViewCarFragment()
        {
            BindingContext = new ViewCarFragmentViewModel();
            // Builds a label of the given font size bound by name to a view-model property, so the
            // label updates whenever that property is set.
            Label Text(string path, double size = 14)
            {
                var label = new Label { FontSize = size };
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            // Places the card at the bottom of the grid, with the status larger (16) than the
            // driver and plate lines (14).
            Children.Add(new JFrame
            {
                BackgroundColor = Color.White,
                Padding = 16,
                Margin = 8,
                VerticalOptions = LayoutOptions.End,
                Content = new StackLayout
                {
                    Children =
                    {
                        Text(nameof(ViewCarFragmentViewModel.Status), 16), Text(nameof(ViewCarFragmentViewModel.Driver)),
                        Text(nameof(ViewCarFragmentViewModel.Plate))
                    }
                }
            });
        }
    }

    public class ViewCarFragmentViewModel : MainViewModel
    {
        /// <summary>
        /// Starts as the finding-car text, so the card has something to say before any message
        /// arrives.
        /// </summary>
        private string _status = Strings.BookFindingCar;
        private string _driver;
        private string _plate;

        public ViewCarTcpProcess TcpProcess { get; private set; }

        public string Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }

        public string Driver
        {
            get => _driver;
            set => SetProperty(ref _driver, value);
        }

        public string Plate
        {
            get => _plate;
            set => SetProperty(ref _plate, value);
        }

        /// <summary>Sends the booking; the header's back icon leaves the search.</summary>
        protected override void SetContent()
        {
            BookingPageViewModel.Header.SetBackHeader();
            TcpProcess = BookingPageViewModel.NextFragment.CreateViewCarTcpProcess(BookingPageViewModel);
            // Must be set before RetryBooking, because the process calls it for each message it
            // handles, except operator-cancel, which returns before the call.
            TcpProcess.Changed = Update;
            TcpProcess.RetryBooking(false, false);
        }

        private void Update(BaMessage message)
        {
            if (message.Type == BaMessageType.CarsInfo)
            {
                Status = string.Format(Strings.BookCarsInfo, message.Read<CarsInfoMessage2102>().CarCount);
            }
            else if (message.Type == BaMessageType.CatchedCar || message.Type == BaMessageType.OrderDriverInfo)
            {
                var car = message.Read<CatchedCarMessage2104>();
                Status = Strings.BookCaughtCar;
                Driver = $"{car.DriverName} {car.DriverPhone}";
                Plate = car.Plate;
            }
        }

        public override void OnReplace(MainViewModel mainViewModel)
        {
            // Is null if the fragment is replaced before SetContent has run; Stop also clears the
            // channel, so a later retry opens a new one.
            TcpProcess?.Stop();
        }
    }
}
