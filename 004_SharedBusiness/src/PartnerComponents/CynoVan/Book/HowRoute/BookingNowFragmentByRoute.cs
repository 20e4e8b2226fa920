/*
 * Sets up a route-based "book now" button that checks for vehicle types at the pickup point,
 * refreshes them by location once if none are found, and only then hands the booking to the
 * confirm view model.
 */
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Main;
using Shared.Business.Constant;
using Shared.Business.Resources;
using Shared.Business.Storage.Bo;
using Shared.Core.Dialog;
using Shared.Core.Extender;
using Shared.Core.MVVM;
using ToastDuration = Shared.Core.Constant.ToastDuration;

namespace Shared.Business.PartnerComponents.CynoVan.Book.HowRoute
{
    public class BookingNowFragmentByRoute : BookingFragmentByRoute
    {
        /// <summary>
        /// The same object is passed to the base constructor, kept here as its specific type so
        /// BookingTrip can call its own BookingTrip.
        /// </summary>
        private readonly BookingConfirmOfXtViewModel _bookingConfirmOfXtViewModel;

        public BookingNowFragmentByRoute(BookingConfirmOfXtViewModel viewModel) : base(viewModel)
        {
            _bookingConfirmOfXtViewModel = viewModel;
        }

        protected override void Init(BookingFragmentViewModel viewModel)
        {
            viewModel.NextFragment.SetTaxiRoute(viewModel.BookingPageViewModel);

            // Each tap reruns the vehicle-type check below before any booking starts.
            BookingButton = new LabelLabelViewModel<string, string, Xamarin.Forms.View>(() =>
            {
                BookingTrip();
            })
            {
                Text = Strings.BookTaxiBtn
            };
        }

        public override void BookingTrip(ScheduleOrder oldOrder = null)
        {
            var vehicleTypes = ActiveBooked.CheckVehicleTypesInRegion(ActiveBooked.SrcAddress.Lat, ActiveBooked.SrcAddress.Lng);

            if (vehicleTypes.Empty())
            {
                // The first lookup found nothing, so vehicle types are refreshed from the pickup
                // coordinates and checked a second time; if still empty, a toast is shown and
                // nothing is booked.
                vehicleTypes = ActiveBooked.UpdateFullByLocation(ActiveBooked.SrcAddress.Lat, ActiveBooked.SrcAddress.Lng);
                if (vehicleTypes.Empty())
                {
                    Toast.Show(Strings.FooterNotSupportAre, ToastDuration.VeryShort);
                    return;
                }
            }

            _bookingConfirmOfXtViewModel.BookingTrip();
        }
    }
}
