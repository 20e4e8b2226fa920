using Shared.Business.Components.Home.Book;
using Shared.Core.MVVM;

namespace Shared.Business.Components.Home.Main
{
    /// <summary>
    /// The pick-up and vehicle fragment: the pickup and destination rows, my-location, the step
    /// view in its footer, and its BookingProcess (the map and location side of the step).
    /// </summary>
    public abstract class BookingFragmentViewModel : MainViewModel
    {
        protected BookingFragmentViewModel()
        {
            BookingProcess = CreateBookingProcess();
            Property.FromAddressVm = new AddressViewModel(ShowViewSFromAddress);
            Property.ToAddressVm = new AddressViewModel(ShowViewSToAddress, ClearToAddress);
            Property.MyLocationViewModel = new ViewViewModel(TapMyLocationExecute, 500);
        }

        public BookingProcess BookingProcess { get; }

        protected virtual BookingProcess CreateBookingProcess() => new BookingProcess(this);

        protected override void SetContent()
        {
            UpdateAddressText();
            RenderFooterView();
        }

        /// <summary>The view under the address rows (route tabs or the vehicle title).</summary>
        protected virtual void RenderFooterView()
        {
        }

        /// <summary>Keeps the map clear of the fragment's header and footer.</summary>
        protected virtual void PaddingMap(BookingFragmentNavigationType type)
        {
        }

        public void SizeChanged(double top, double bottom, BookingFragmentNavigationType type)
        {
            SizeChanged(top, bottom);
            PaddingMap(type);
        }

        /// <summary>The pickup moved: its service area, route and vehicles follow.</summary>
        public void UpdateLandmarkRouteVehicle(double lat, double lng)
        {
            ActiveBooked.UpdateActiveRegion();
            Property.IsSupport = ActiveBooked.ActiveRegion != null;
            RenderFooterView();
        }

        public void UpdateAddressText()
        {
            Property.FromAddressVm.Text = ActiveBooked.SrcAddress?.FormattedAddress;
            Property.ToAddressVm.Text = ActiveBooked.DstAddress?.FormattedAddress;
        }

        /// <summary>The pickup row: the address search; the pickup picked brings its service area.</summary>
        protected virtual void ShowViewSFromAddress()
        {
            BookingProcess.SearchFromAddress(address =>
            {
                UpdateAddressText();
                UpdateLandmarkRouteVehicle(address.Lat, address.Lng);
            });
        }

        /// <summary>The destination row: the address search.</summary>
        protected virtual void ShowViewSToAddress()
        {
            BookingProcess.SearchToAddress(address => UpdateAddressText());
        }

        private void ClearToAddress()
        {
            ActiveBooked.DstAddress = null;
            ActiveBooked.DistanceAb = 0;
            UpdateAddressText();
        }

        protected virtual void TapMyLocationExecute()
        {
        }
    }
}
