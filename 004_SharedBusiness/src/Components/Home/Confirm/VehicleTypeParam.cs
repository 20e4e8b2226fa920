namespace Shared.Business.Components.Home.Confirm
{
    /// <summary>
    /// What the vehicle-type popup is opened with (NavigationNextPage.GetVehicleTypePopup). Its
    /// members (AcceptAction ...) come with the vehicle-type picker.
    /// </summary>
    public partial class VehicleTypeParam
    {
    }
}
