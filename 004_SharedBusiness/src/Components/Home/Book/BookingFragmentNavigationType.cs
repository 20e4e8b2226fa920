/*
 * Three navigation states for booking fragments; None comes first, so it is the enum's default
 * value of zero.
 */
namespace Shared.Business.Components.Home.Book
{
    public enum BookingFragmentNavigationType
    {
        None,
        Load,
        BackFormConfirm
    }
}
