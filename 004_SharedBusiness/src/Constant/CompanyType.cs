namespace Shared.Business.Constant
{
    /// <summary>How the customer ranks a company: Favorite companies are asked first for a car.</summary>
    public enum CompanyType : byte
    {
        Normal = 0,
        Favorite = 1
    }
}
