using Shared.Business.Components.Home.ViewCar.TcpProcess;
using Shared.Core.Widget;

namespace Shared.Business.PartnerComponents.GalteTix.Book.ViewCar
{
    /// <summary>The plainest form of the GalteTix no-car popup: a popup with its title.</summary>
    public class NoCarPopupGalteTix : LfPopupPage
    {
        public NoCarPopupGalteTix(ViewCarTcpProcess tcpProcess)
        {
            Title = "No car";
        }
    }
}
