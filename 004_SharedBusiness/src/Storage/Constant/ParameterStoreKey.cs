namespace Shared.Business.Storage.Constant
{
    /// <summary>What ParameterStore hands on: the booking page's next step, the order to show again.</summary>
    public enum ParameterStoreKey
    {
        FragmentBookingView,
        OldOrder
    }

    /// <summary>The steps of the booking page that ParameterStore may name.</summary>
    public enum FragmentMap
    {
        Dashboard,
        ConfirmOrder
    }
}
