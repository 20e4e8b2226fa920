using Shared.Business.Components.Home.Confirm;

namespace Shared.Business.PartnerComponents.GalteTix.Book
{
    /// <summary>The GalteTix vehicle-type picker: the app's picker popup and its view model.</summary>
    public class VehicleTypePopupGalteTix : VehicleTypePopup
    {
        public VehicleTypePopupGalteTix(VehicleTypeParam param) : base(param)
        {
        }
    }
}
