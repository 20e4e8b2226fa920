/*
 * Gives the default, passenger behaviour for booking-screen events. When no car is found, it shows
 * a single-button dialog and then returns to the booking fragment. The order-trip message and the
 * shipping mark are ignored here, and IsOrderTrip reports false; the goods subclass overrides all
 * four.
 */
using Shared.Business.Storage;
using Shared.Connect.Tcp.Reader;
using Shared.Core.Dialog;

namespace Shared.Business.Components.Home.ViewCar.TcpProcess
{
    public class ViewCarTcpProcessByPeople
    {
        public ViewCarTcpProcess TcpProcess { get; set; }
        protected ActiveBookedStore ActiveBooked => SessionStore.ActiveBooked;
        public ViewCarTcpProcessByPeople(ViewCarTcpProcess tcpProcess)
        {
            TcpProcess = tcpProcess;
        }
        public virtual bool IsOrderTrip()
        {
            return false;
        }
        public virtual async void ShowCancelBookingWhenNoCar(string str)
        {
            TcpProcess.ShowUnitDialog(str);
            TcpProcess.ShowBookTaxiFragment();
        }

        public virtual void DoOrderTripInfoMessage(OrderTripMessage2118 message)
        {
        }

        public virtual void AppendShippingMark(string shippingMark)
        {
        }
    }
}
