using System;
using System.Collections.Generic;
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Confirm;
using Shared.Business.Components.Home.Main;
using Shared.Business.Protocol.Tcp;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Constant;
using Shared.Connect.Tcp;
using Shared.Connect.Tcp.Reader;
using Shared.Connect.Tcp.Writer;
using Shared.Core.Dialog;
using Shared.Core.Log;
using Xamarin.Forms;

namespace Shared.Business.Components.Home.ViewCar.TcpProcess
{
    /// <summary>
    /// The booking's TCP conversation with dispatch (the host and port of SessionStore.Net): sends
    /// InitBook with the booking, then hears the cars sought, the car caught (or the operator's
    /// cancel: no car), and for a goods order its sender payment and driver. People and goods
    /// differ in ByPeople/ByGoods; a theme derives its own (JalbeTor: retry with favourites).
    /// </summary>
    public partial class ViewCarTcpProcess : IReceivedMessage
    {
        private readonly Dictionary<BaMessageType, BaMessage> _received = new Dictionary<BaMessageType, BaMessage>();
        private readonly ViewCarTcpProcessByPeople _byType;
        private TcpChannel _channel;

        public ViewCarTcpProcess(BookingPageViewModel viewModel)
        {
            BookingPageViewModel = viewModel;
            _byType = ActiveBooked.OrderTrip != null ? new ViewCarTcpProcessByGoods(this) : new ViewCarTcpProcessByPeople(this);
        }

        public BookingPageViewModel BookingPageViewModel { get; }

        protected ActiveBookedStore ActiveBooked => SessionStore.ActiveBooked;

        /// <summary>Hears each booking step received (on the main thread).</summary>
        public Action<BaMessage> Changed { get; set; }

        /// <summary>
        /// Sends the booking (again) with the companies of GetFavCompany; the channel opens first
        /// when it is not open. isSameBooking: dispatch is told the booking it replaces (OldBookId);
        /// isOtherCompany: the company of the last search is left out.
        /// </summary>
        public async void RetryBooking(bool isSameBooking, bool isOtherCompany)
        {
            _received.Clear();
            var message = new InitBookMessage1202
            {
                CompanyKey = ActiveBooked.Company?.CompanyKey ?? 0,
                CaughtTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                FromAddress = ActiveBooked.SrcAddress,
                ToAddress = ActiveBooked.DstAddress,
                Lat = ActiveBooked.SrcAddress?.Lat ?? 0,
                Lng = ActiveBooked.SrcAddress?.Lng ?? 0,
                Phone = SessionStore.User.Phone,
                CountCar = 1,
                CarType = ActiveBooked.VehicleType == null || ActiveBooked.VehicleType.IsAll() ? 0 : ActiveBooked.VehicleType.VehicleId,
                Comment = ActiveBooked.Comment,
                Promotion = ActiveBooked.IsValidPromotion() ? ActiveBooked.PromotionStore.Code : null,
                RouteId = ActiveBooked.Route?.RouteId ?? 0,
                FavComp = GetFavCompany(),
                BlockComp = isOtherCompany && ActiveBooked.Company != null ? new List<int> { ActiveBooked.Company.CompanyKey } : new List<int>(),
                OldBookId = isSameBooking ? ActiveBooked.Id : null,
                Distance = ActiveBooked.DistanceAb,
                IsOrderTrip = _byType.IsOrderTrip(),
                ChildPricesV3 = ActiveBooked.ChildPrices
            };
            try
            {
                if (_channel == null)
                {
                    var channel = _channel = new TcpChannel
                    {
                        Received = received => Device.BeginInvokeOnMainThread(() => OnReceivedMessage(received)),
                        Closed = error =>
                        {
                            if (error != null) Device.BeginInvokeOnMainThread(() => OnReceivedError(0, null));
                        }
                    };
                    await channel.ConnectAsync(SessionStore.Net.IpAddress, SessionStore.Net.Port);
                }

                await _channel.SendAsync(message);
                ActiveBooked.State = BookedStep.Start;
            }
            catch (Exception e)
            {
                Log("InitBook failed: " + e.Message);
                OnReceivedError(0, null);
            }
        }

        public void OnReceivedMessage(BaMessage message)
        {
            _received[message.Type] = message;
            switch (message.Type)
            {
                case BaMessageType.CarsInfo:
                    ActiveBooked.State = BookedStep.CarsInfo;
                    break;
                case BaMessageType.CatchedCar:
                case BaMessageType.OrderDriverInfo:
                    var car = message.Read<CatchedCarMessage2104>();
                    ActiveBooked.Id = car.BookId;
                    ActiveBooked.VehicleInfo = car;
                    ActiveBooked.State = BookedStep.CaughtCar;
                    break;
                case BaMessageType.OperatorCancel:
                    CancelBookingWhenNoCar(message.Read<OperatorCancelMessage2151>());
                    return;
                case BaMessageType.OrderTrip:
                    var order = message.Read<OrderTripMessage2118>();
                    _byType.AppendShippingMark(order.ShippingMark);
                    _byType.DoOrderTripInfoMessage(order);
                    break;
            }

            Changed?.Invoke(message);
        }

        /// <summary>The channel failed: said in a dialog, and back to booking.</summary>
        public void OnReceivedError(int what, BaMessage message)
        {
            ShowUnitDialog(Strings.BookConnectError);
            ShowBookTaxiFragment();
        }

        /// <summary>No car: the theme's no-car popup (NavigationNextPage.ShowNoCarPopup), with the operator's words or the default.</summary>
        protected virtual void CancelBookingWhenNoCar(OperatorCancelMessage2151 cancelMessage = null)
        {
            var text = string.IsNullOrWhiteSpace(cancelMessage?.Message) ? Strings.BookNoCar : cancelMessage.Message;
            _ = PageMap.NavigationNextPage.ShowNoCarPopup(this, text);
        }

        /// <summary>The no-car path of the booking's kind (people or goods).</summary>
        public void ShowCancelBookingWhenNoCar(string text)
        {
            _byType.ShowCancelBookingWhenNoCar(text);
        }

        /// <summary>The companies to ask first (none: any).</summary>
        public virtual List<int> GetFavCompany()
        {
            return ActiveBooked.CompanyIdsFavorite ?? new List<int>();
        }

        /// <summary>The channel closes and the booking page goes back to the step ParameterStore names (else the booking fragment).</summary>
        public void ShowBookTaxiFragment()
        {
            Stop();
            var next = BookingPageViewModel.NextFragment;
            if (ParameterStore.Take(ParameterStoreKey.FragmentBookingView) is FragmentMap.ConfirmOrder)
                next.ShowConfirmFragment(new ConfirmFragmentParam { OldScheduleOrder = ParameterStore.Take(ParameterStoreKey.OldOrder) as ScheduleOrder });
            else
                next.ShowBookingFragment(BookingFragmentNavigationType.BackFormConfirm);
        }

        public async void ShowUnitDialog(string text)
        {
            await UnitDialog.Get().SetMessage(text).Show();
        }

        /// <summary>A message of the type came for this booking.</summary>
        public bool IsMessage(BaMessageType type) => _received.ContainsKey(type);

        public void Log(string text) => Logger.Debug("ViewCarTcpProcess", text);

        public void Stop()
        {
            _channel?.Dispose();
            _channel = null;
        }
    }
}
