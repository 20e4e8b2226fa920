/*
 * Holds an empty parameter object for the booking page.
 */
namespace Shared.Business.Components.Home.Main
{
    public class BookingPageParam
    {
        public BookingPageParam()
        {
        }
    }
}
