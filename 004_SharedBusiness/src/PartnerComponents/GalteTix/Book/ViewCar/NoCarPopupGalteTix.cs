using Shared.Business.Components.Home.ViewCar.TcpProcess;
using Shared.Business.Resources;
using Shared.Core.Dialog;

namespace Shared.Business.PartnerComponents.GalteTix.Book.ViewCar
{
    /// <summary>The GalteTix no-car popup: no car took the booking; book again, or back to booking.</summary>
    public class NoCarPopupGalteTix : PairDialog
    {
        public NoCarPopupGalteTix(ViewCarTcpProcess tcpProcess)
        {
            SetCloseWhenBackgroundIsClicked(false);
            SetMessage(Strings.BookNoCar);
            SetCancelLabel(Strings.BtnOut).SetCancelAction(popup => tcpProcess.ShowBookTaxiFragment());
            SetAcceptLabel(Strings.BookButtonNew).SetAcceptAction(popup => tcpProcess.RetryBooking(false, false));
        }
    }
}
