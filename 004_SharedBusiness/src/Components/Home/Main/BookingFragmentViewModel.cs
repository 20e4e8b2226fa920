using Shared.Business.Components.Home.Book;
using Shared.Business.Config;
using Shared.Core.MVVM;
using Xamarin.Forms.GoogleMaps;

namespace Shared.Business.Components.Home.Main
{
    /// <summary>
    /// The pick-up and vehicle fragment: the pickup and destination rows, my-location, the step
    /// view in its footer, and its BookingProcess (the map and location side of the step). Its
    /// centre marker hears the map's camera stops; the theme's strategy (BookingByTheme) fills its
    /// footer and header, the route's (BookingByRoute) makes its booking button.
    /// </summary>
    public abstract class BookingFragmentViewModel : MainViewModel
    {
        private CenterImageViewModel _centerMarkerViewModel;

        protected BookingFragmentViewModel()
        {
            BookingProcess = CreateBookingProcess();
            InitBookingFragmentProperty();
            InitCenterMarker(BookingConfig.IsMoveMap);
        }

        public BookingProcess BookingProcess { get; }

        public BookingConfig BookingConfig { get; } = new BookingConfig();

        public NextFragment NextFragment => BookingPageViewModel?.NextFragment;

        /// <summary>The pickup marker: an image fixed at the map's centre, or a pin.</summary>
        public CenterImageViewModel CenterMarkerViewModel
        {
            get => _centerMarkerViewModel;
            set => SetProperty(ref _centerMarkerViewModel, value);
        }

        /// <summary>The map was moved to the pickup once; later location fixes leave it.</summary>
        public bool IsFirstAutoMoveLocation { get; set; }

        public BookingFragmentByRoute BookingByRoute { get; protected set; }

        public BookingFragmentByTheme BookingByTheme { get; protected set; }

        protected virtual BookingProcess CreateBookingProcess() => new BookingProcess(this);

        protected virtual void InitBookingFragmentProperty()
        {
            Property.FromAddressVm = new AddressLayoutViewModel(ShowViewSFromAddress);
            Property.ToAddressVm = new AddressLayoutViewModel(ShowViewSToAddress, ClearToAddress);
            Property.MyLocationViewModel = new ViewViewModel(TapMyLocationExecute, 500);
        }

        protected virtual void InitCenterMarker(bool isMoveMap)
        {
            CenterMarkerViewModel = new CenterImageViewModel(this);
        }

        /// <summary>The route's booking strategy (it needs the page's next-fragment strategy).</summary>
        protected virtual void InitBookingByRoute()
        {
            BookingByRoute = new BookingFragmentByRoute(this);
            Property.BookingButton = BookingByRoute.BookingButton;
        }

        /// <summary>The view that slides in from the right (none by default).</summary>
        protected virtual void InitRightToLeftView()
        {
        }

        protected override void SetContent()
        {
            if (BookingByTheme == null)
            {
                BookingByTheme = AppThemeConfigUtils.IsDashboardAndOldUi ? new BookingFragmentByThemeOfDashboardAndOldUi(this)
                    : AppThemeConfigUtils.IsDashboard ? new BookingFragmentByThemeOfDashBoard(this) : new BookingFragmentByTheme(this);
                InitBookingByRoute();
                InitRightToLeftView();
                Property.SelectCompanyButton = NextFragment.BookingTopRightView;
            }

            BookingByTheme.SetHeaderView();
            UpdateAddressText();
            RenderFooterView();
        }

        /// <summary>The view under the address rows: the theme's (route choice or address history).</summary>
        protected virtual void RenderFooterView()
        {
            BookingByTheme?.RenderGrid();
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

        /// <summary>Another route was chosen: the footer shows its vehicles.</summary>
        public void UpdateViewWhenChangedRoute()
        {
            RenderFooterView();
        }

        public void UpdateAddressText()
        {
            Property.FromAddressVm.Text = ActiveBooked.SrcAddress?.FormattedAddress;
            Property.ToAddressVm.Text = ActiveBooked.DstAddress?.FormattedAddress;
        }

        /// <summary>The map stopped: the centre marker decides what it means.</summary>
        public void OnCameraIdled(CameraPosition position)
        {
            CenterMarkerViewModel?.CameraIdled(position);
        }

        /// <summary>Back pressed: true when the fragment handled it.</summary>
        public virtual bool OnBackButtonPressed()
        {
            return BookingByTheme?.OnBackButtonPressed() ?? false;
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
            CenterMarkerViewModel?.TapMyLocationExecute(Storage.SessionStore.CurrentLocation, MapManager?.MapView.CameraPosition.Zoom ?? 16);
            MapManager?.MoveCenterCamera(Storage.SessionStore.CurrentLocation);
        }
    }

    /// <summary>
    /// How the booking fragment works in this app: the pickup follows the map's centre
    /// (IsMoveMap; else a pin), and whether the home route's choice shows (IsBookHomeRoute).
    /// </summary>
    public class BookingConfig
    {
        public bool IsMoveMap { get; set; } = true;

        public bool IsBookHomeRoute { get; set; }
    }
}
