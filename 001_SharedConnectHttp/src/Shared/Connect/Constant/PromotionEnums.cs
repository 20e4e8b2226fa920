namespace Shared.Connect.Constant
{
    /// <summary>State of the promo code sent with a price check.</summary>
    public enum PromotionStatus
    {
        None = 0,
        Valid = 1,
        Invalid = 2,
        Expired = 3
    }

    /// <summary>Where the promotion is used; picking an address is the only use the app names.</summary>
    public enum PromotionActionType
    {
        None = 0,
        PickAddress = 1
    }

    /// <summary>How a discount is shown: 0 none, 1 money, 2 percent, 3 other.</summary>
    public enum PromoteType
    {
        None = 0,
        Money = 1,
        Percent = 2,
        Other = 3
    }

    /// <summary>Kind of trip of a booking.</summary>
    public enum BookTripType : byte
    {
        OneWay = 0,
        TwoWay = 1
    }

    /// <summary>Result of a member card request.</summary>
    public enum CardPaymentStatus : byte
    {
        Success = 0,
        NotFound = 1,
        Fail = 2
    }
}
