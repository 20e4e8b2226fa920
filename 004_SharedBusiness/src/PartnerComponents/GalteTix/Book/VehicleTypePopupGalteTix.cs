using Rg.Plugins.Popup.Pages;
using Shared.Business.Components.Home.Confirm;

namespace Shared.Business.PartnerComponents.GalteTix.Book
{
    /// <summary>The plainest form of the GalteTix vehicle-type popup: a popup with its title.</summary>
    public class VehicleTypePopupGalteTix : PopupPage
    {
        public VehicleTypePopupGalteTix(VehicleTypeParam param)
        {
            Title = "Vehicle type";
        }
    }
}
