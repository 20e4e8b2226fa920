namespace Shared.Business.Storage.Constant
{
    /// <summary>Which stored host a HostRealmEntity is: CompanyMinor = the company domain the gateway chose.</summary>
    public enum HostRealmKey
    {
        CompanyMinor = 1
    }
}
