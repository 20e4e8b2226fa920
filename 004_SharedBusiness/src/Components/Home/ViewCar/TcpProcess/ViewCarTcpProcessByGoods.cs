/*
 * Handles booking-screen events for goods orders, overriding the passenger base class. It reads
 * the order trip from the current session booking on every access. When no car is found, it closes
 * all popups and offers three choices: back to the dashboard, back to the confirm screen with the
 * booking stored as an old order, or a new booking attempt. A sender-payment message is stored on
 * the order trip, saved through OrderTripDao and shown with the shipping mark that
 * AppendShippingMark set earlier.
 */
using System;
using Shared.Business.Components.Branch.Delivery;
using Shared.Business.Components.Home.Main;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Constant;
using Shared.Business.Storage.Dao;
using Shared.Connect.Tcp;
using Shared.Connect.Tcp.Reader;
using Shared.Core.Dialog;
using Shared.Core.Utilities;

namespace Shared.Business.Components.Home.ViewCar.TcpProcess
{
    public class ViewCarTcpProcessByGoods : ViewCarTcpProcessByPeople
    {
        private OrderTrip OrderTrip => ActiveBooked.OrderTrip;
        public ViewCarTcpProcessByGoods(ViewCarTcpProcess tcpProcess) : base(tcpProcess)
        {
        }

        public override bool IsOrderTrip()
        {
            return true;
        }

        public override async void ShowCancelBookingWhenNoCar(string str)
        {
            // Every open popup is closed first, so the three-way dialog is the only one on screen.
            await AbstractPopup.DismissAll();
            // Tapping the background does not close this dialog, so one of the three actions has
            // to be chosen.
            await TripleDialog.Get().SetCloseWhenBackgroundIsClicked(false).SetMessage(str)
                .SetAskLabel(Strings.BtnDismiss).SetAskAction(popup =>
                {
                    ParameterStore.Set(ParameterStoreKey.FragmentBookingView, FragmentMap.Dashboard);
                    TcpProcess.ShowBookTaxiFragment();
                })
                .SetCancelLabel(Strings.BtnBack).SetCancelAction(popup =>
                {
                    // The active booking is converted and stored under OldOrder before the
                    // confirm-order fragment is chosen and shown.
                    ParameterStore.Set(ParameterStoreKey.OldOrder,
                        BookingUtils.ConvertBookedHistory2ScheduleOrder(ActiveBooked));
                    ParameterStore.Set(ParameterStoreKey.FragmentBookingView, FragmentMap.ConfirmOrder);
                    TcpProcess.ShowBookTaxiFragment();
                })
                .SetAcceptLabel(Strings.BookButtonNew).SetAcceptAction(popup =>
                {
                    TcpProcess.RetryBooking(false, false);
                })
                .Show();
        }

        public override async void DoOrderTripInfoMessage(OrderTripMessage2118 message)
        {
            TcpProcess.Log("DoOrderTripInfoMessage >>>>>>>>>>>>>>>>>>>>>>>> = ");
            OrderTrip.SenderPayment = message.SenderPayment;
            // The payment is saved before the dialog appears, so it persists whether or not the
            // button is tapped.
            OrderTripDao.Update(OrderTrip);
            await UnitDialog.Get()
                .SetMessage(string.Format(Strings.SenderPaymentAlertSuccess,
                    message.SenderPayment.FormatMoney(), OrderTrip.ShippingMark))
                .SetAcceptLabel(Strings.BookScheduleShowBtn).SetAcceptAction(popup =>
                {
                    OrderUtils.ShowOrderDriverInfoDetail(TcpProcess.IsMessage(BaMessageType.OrderDriverInfo));
                }).Show();
        }

        /// <summary>
        /// Only sets the value in memory; the sender-payment dialog shows it, and the
        /// OrderTripDao.Update call there saves it with the rest of the trip.
        /// </summary>
        public override void AppendShippingMark(string shippingMark)
        {
            OrderTrip.ShippingMark = shippingMark;
        }
    }
}
