namespace Shared.Business.Components.Home.Confirm
{
    /// <summary>What the vehicle-type popup is opened with (NavigationNextPage.GetVehicleTypePopup): who hears the type picked.</summary>
    public partial class VehicleTypeParam
    {
        public System.Action<VehicleTypeModel> AcceptAction { get; set; }
    }
}
