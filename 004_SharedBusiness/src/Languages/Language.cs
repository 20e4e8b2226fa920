namespace Shared.Business.Languages
{
    /// <summary>The languages the synced data is named in (Route.RouteNameVi/En, VehicleType.NameVi/En).</summary>
    public enum Language
    {
        Vi = 0,
        En = 1
    }
}
