/*
 * Sets up how the booking map screen behaves, with the state of the booking in progress shared
 * through SessionStore.ActiveBooked. BookingConfirmFragmentViewModel overrides setup hooks of
 * BookingFragmentViewModel to supply its own address view models, booking button and center
 * marker. Each address pick goes from a BookingProcess search callback to the map and then to
 * ConfirmBookingProcess for pricing. Route strategies decide what the booking button does and how
 * a source location maps to a route. Theme strategies set the header, the step content and
 * back-button handling. Two center-marker variants either follow the camera or draw a pin once per
 * arming.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Business.Components.Home.Confirm;
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Home.Main.Maps;
using Shared.Business.Form;
using Shared.Business.Models;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Business.Utilities;
using Shared.Connect;
using Shared.Connect.Constant;
using Shared.Core;
using Shared.Core.Dialog;
using Shared.Core.Extender;
using System.Threading.Tasks;
using Shared.Core.Log;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Shared.Core.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Xaml;
using FontFamily = Shared.Core.Resources.FontFamily;
using Strings = Shared.Business.Resources.Strings;

namespace Shared.Business.Components.Home.Book
{
    public partial class BookingConfirmFragment : MainGrid
    {
    }

    /// <summary>
    /// Confirm-step variant of the booking fragment. It keeps the booking on one screen: pick
    /// source and destination, get a price, then book through ConfirmBookingProcess.
    /// </summary>
    public class BookingConfirmFragmentViewModel : BookingFragmentViewModel, IConfirmBookingProcess
    {
        public ConfirmBookingFragmentProperty ConfirmBookingProperty { get; private set; }

        public ConfirmBookingProcess ConfirmBookingProcess { get; }

        public BookingConfirmFragmentViewModel()
        {
            // The promotion lambda reads ConfirmBookingProcess only when tapped, so assigning that
            // property after this block is fine. UpdatePromotion and UpdateRouteNotification
            // return the same property object, which lets them chain inside the assignment.
            ConfirmBookingProperty = new ConfirmBookingFragmentProperty
            {
                PromotionViewModel = new ConfirmIconTextViewModel(() => { ConfirmBookingProperty.TappedPromotion(ConfirmBookingProcess); }),
                CallCompanyCommand = new DelegateCommand(() => { ConfirmBookingProperty.CallCompany(NextFragment); }, 500)
            }.UpdatePromotion().UpdateRouteNotification();
            // Passes this as the IConfirmBookingProcess callback target, so ConfirmBookingProcess
            // reports back to this view model.
            ConfirmBookingProcess = new ConfirmBookingProcess(this);
        }

        protected override void InitCenterMarker(bool isMoveMap)
        {
            InitCenterMarker(isMoveMap, false);
        }

        /// <summary>
        /// Note the inversion: isMoveMap true builds the fixed CenterImageViewModel, while false
        /// builds a PinModelPin. For example, (false, true) gives a pin that ignores camera-idle
        /// events until it is re-armed.
        /// </summary>
        private void InitCenterMarker(bool isMoveMap, bool isNotRegionChange)
        {
            CenterMarkerViewModel = !isMoveMap ? new PinModelPin(this) { IsNotRegionChange = isNotRegionChange } : new CenterImageViewModel(this);
        }


        protected override void InitBookingFragmentProperty()
        {
            // The destination's right-hand button starts hidden; its command undoes a chosen
            // destination via RightToAddressExecute.
            Property = new BookingFragmentProperty
            {
                FromAddressVm = new AddressLayoutViewModel(ShowViewSFromAddress),
                ToAddressVm = new AddressLayoutViewModel(ShowViewSToAddress)
                {
                    RightCommand = new DelegateCommand(RightToAddressExecute, 500),
                    IsVisibleRight = false
                },
                RouteNotification = new LabelViewModel(null, 500)
                {
                    IsVisible = false
                },
                MyLocationViewModel = new ViewViewModel(TapMyLocationExecute, 500)
            };
        }

        /// <summary>
        /// Replaces the base route strategy with the confirm-screen one and copies its button into
        /// Property so the view shows that button.
        /// </summary>
        protected override void InitBookingByRoute()
        {
            BookingByRoute = new BookingNowFragmentByRoute(this);
            Property.BookingButton = BookingByRoute.BookingButton;
        }

        protected override void InitRightToLeftView()
        {
            //No need to draw back view
        }

        protected override void SetContent()
        {
            base.SetContent();
            // Opened with the destination already picked (on the quick-booking fragment): its pin and
            // the price at once, as a destination picked here gets.
            if (!ActiveBooked.IsValidDstAddress()) return;
            MapManager.DrawEndMarker(ActiveBooked.DstAddress, ActiveBooked.DstAddress.Name, Property.ToAddressVm.Marker);
            // SetContent is synchronous, so the pricing task is started and not awaited.
            _ = CheckPriceAndSaleOffCode(PromotionActionType.PickAddress, true);
        }

        protected override void RenderFooterView()
        {
            //No need to draw FooterView
        }

        protected override void ShowViewSFromAddress()
        {
            // Once a source is picked, the callback updates the label, marker, camera and route
            // support in that order. It reprices only when a valid destination already exists,
            // since pricing needs both ends.
            BookingProcess.SearchFromAddress(async (address) =>
            {
                Property.SetFromAddressText(UiUtils.UpdateAddress(address));
                IsFirstAutoMoveLocation = true;
                CenterMarkerViewModel.UpdateFromMarker(address.Lat, address.Lng);
                MapManager.MoveCameraToMyLocation(ActiveBooked.SrcAddress.Lat, ActiveBooked.SrcAddress.Lng);
                UpdateLandmarkRouteVehicle(address.Lat, address.Lng);
                if (!ActiveBooked.IsValidDstAddress()) return;
                await CheckPriceAndSaleOffCode(PromotionActionType.PickAddress, true);
            });
        }

        protected override void ShowViewSToAddress()
        {
            // The old promotion is cleared before repricing, so the new price request for the
            // changed destination starts without it.
            BookingProcess.SearchToAddress(async (address) =>
            {
                Property.SetToAddressText(UiUtils.UpdateAddress(address));
                MapManager.DrawEndMarker(ActiveBooked.DstAddress, address.Name, Property.ToAddressVm.Marker);
                ActiveBooked.ResetPromotion();
                await CheckPriceAndSaleOffCode(PromotionActionType.PickAddress, true);
            });
        }

        /// <summary>
        /// Before pricing, a camera-following center image is swapped for a pin armed to ignore
        /// region changes. The source pin is then drawn at the stored source, so later camera moves
        /// don't overwrite the picked source.
        /// </summary>
        private async Task CheckPriceAndSaleOffCode(PromotionActionType type, bool isChangeAddress)
        {   
            if (CenterMarkerViewModel.IsMoveMap)
            {
                InitCenterMarker(false, true);
                CenterMarkerViewModel.UpdateFromMarker(ActiveBooked.SrcAddress.Lat, ActiveBooked.SrcAddress.Lng);
            }

            await ConfirmBookingProcess.CheckPriceAndSaleOffCode(type, isChangeAddress,
                priced =>
                {
                    // A false result leaves the header as it was and only shows a toast. A true
                    // result switches to the close header, which OnBackButtonPressed treats as a
                    // cue to drop the destination.
                    if (!priced)
                    {
                        Toast.Show(Strings.BookPolylineNull);
                        return;
                    }

                    BookingPageViewModel.Header.SetCloseHeader();
                });
        }

        /// <summary>
        /// Returns the screen to the source-only state. It clears the destination and its label,
        /// reloads vehicle types, wipes the map, rebuilds the center marker from BookingConfig,
        /// recenters on the source and restores the header through the theme strategy.
        /// </summary>
        private void RightToAddressExecute()
        {
            ActiveBooked.ResetDstAddress();
            Property.SetToAddressText(Strings.BookSelectedAddressToBtn);
            ConfirmBookingProperty.ReLoadActiveVehicleTypeModel();
            MapManager.Clear();
            InitCenterMarker(BookingConfig.IsMoveMap);
            CenterMarkerViewModel.UpdateFromMarker(ActiveBooked.SrcAddress.Position.Latitude, ActiveBooked.SrcAddress.Position.Longitude);
            MapManager.MoveCenterCamera(ActiveBooked.SrcAddress.Position);
            BookingByTheme.SetHeaderView();
        }

        /// <summary>
        /// While the close header is shown, back undoes the destination and consumes the press;
        /// otherwise the base handling applies.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (BookingPageViewModel.Header.NavigationType == NavigationType.Close)
            {
                RightToAddressExecute();
                return true;
            }

            return base.OnBackButtonPressed();
        }
    }

    /// <summary>
    /// Route strategy for the confirm screen: the button books directly instead of moving to a
    /// separate confirm fragment.
    /// </summary>
    public class BookingNowFragmentByRoute : BookingFragmentByRoute
    {
        private readonly BookingConfirmFragmentViewModel _bookingConfirmFragmentViewModel;

        public BookingNowFragmentByRoute(BookingConfirmFragmentViewModel viewModel) : base(viewModel)
        {
            _bookingConfirmFragmentViewModel = viewModel;
        }

        /// <summary>
        /// The base constructor calls this, before _bookingConfirmFragmentViewModel is assigned, so
        /// it must use only the viewModel argument. Unlike the base Init, it never calls
        /// CreateBookingButtonView, so BookingButton.Model is left unset here.
        /// </summary>
        protected override void Init(BookingFragmentViewModel viewModel)
        {
            viewModel.NextFragment.NextRoute = new NextRoute(viewModel.BookingPageViewModel);
            BookingButton = new LabelLabelViewModel<string, string, Xamarin.Forms.View>(() => BookingTrip()) { Text = Strings.BookTaxiBtn };
        }

        public override void BookingTrip(ScheduleOrder oldOrder = null)
        {
            // Booking is refused when MapUtils.IsBetweenLatlng reports the source and destination
            // points as matching.
            if (ActiveBooked.IsValidDstAddress() && MapUtils.IsBetweenLatlng(ActiveBooked.SrcAddress.Lat, ActiveBooked.SrcAddress.Lng, ActiveBooked.DstAddress.Lat, ActiveBooked.DstAddress.Lng))
            {
                Toast.Show(Strings.ErrorSameRoute);
                return;
            }

            // Realtime nearby-car updates are stopped before the booking request is handed to
            // ConfirmBookingProcess.
            _bookingConfirmFragmentViewModel.BookingProcess.StopNearCarRealtime();
            _bookingConfirmFragmentViewModel.ConfirmBookingProcess.ActionBookCar();
        }
    }

    /// <summary>
    /// Theme strategy: sets the header, decides what fills the step area under the map, and whether
    /// it takes over the back button.
    /// </summary>
    public class BookingFragmentByTheme
    {
        protected BookingFragmentViewModel ViewModel { get; }

        public BookingFragmentProperty Property => ViewModel.Property;

        private readonly List<AddressHistory> _addressHistories;

        protected BookingPageViewModel BookingPageViewModel => ViewModel.BookingPageViewModel;

        private ActiveBookedStore ActiveBooked => SessionStore.ActiveBooked;
        

        public BookingFragmentByTheme(BookingFragmentViewModel viewModel)
        {
            ViewModel = viewModel;
            // Address history is read once, when the object is built; later history changes are
            // not picked up by this instance.
            _addressHistories = _addressHistories ?? AddressHistoryDao.GetAddressHistory();
        }

        public virtual void SetHeaderView()
        {
            BookingPageViewModel.Header.SetMenuHeader();
        }

        public virtual void RenderGrid()
        {
            try
            {
                // Route selection appears only when the region has more than one route and the
                // config enables it. A null region or route list makes the comparison false, so
                // address history is shown instead.
                if (ActiveBooked.ActiveRegion?.Routes?.Count > 1 && ViewModel.BookingConfig.IsBookHomeRoute)
                {
                    Property.ShowStepContent = true;
                    Property.StepContent = new RouteSelection(ViewModel,
                        () =>
                        {
                            ViewModel.UpdateViewWhenChangedRoute();
                        });
                }
                else
                {
                    ShowAddressHistory();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged at debug level and swallowed, so the step area may be left
                // as it was.
                Logger.Debug("RenderGrid =>>>>>>>>>", ex);
            }
        }

        protected void ShowAddressHistory()
        {
            // An empty or missing history hides the step area without replacing its previous
            // content.
            Property.ShowStepContent = _addressHistories != null && _addressHistories.Count > 0;
            if (Property.ShowStepContent)
            {
                Property.StepContent = new BookingHistoryView(ViewModel);
            }
        }
        public virtual bool OnBackButtonPressed()
        {
            return false;
        }
    }

    /// <summary>
    /// Dashboard theme: back header, history only, and a back button that always leaves the page.
    /// </summary>
    public class BookingFragmentByThemeOfDashBoard : BookingFragmentByTheme
    {
        public BookingFragmentByThemeOfDashBoard(BookingFragmentViewModel viewModel) : base(viewModel) { }

        public override void SetHeaderView()
        {
            BookingPageViewModel.Header.SetBackHeader();
        }

        public override void RenderGrid()
        {
            ShowAddressHistory();
        }

        public override bool OnBackButtonPressed()
        {
            // An open popup takes the first back press; only when none is open is the booking
            // state reset.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any())
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                return true;
            }
            
            // Clears destinations and promotion before leaving, so the next visit to the booking
            // screen starts without them. Returns true in every case, so base back handling never
            // runs.
            ViewModel.BookingProcess.StopNearCarRealtime();    
            ViewModel.ActiveBooked.ResetDstAddress();
            ViewModel.ActiveBooked.ResetDstAddress2();
            ViewModel.ActiveBooked.ResetPromotion();

            PageMap.Back();
            return true;
        }
    }

    /// <summary>
    /// Old-UI dashboard theme: the step area always shows vehicle selection, whatever the route
    /// count or history.
    /// </summary>
    public class BookingFragmentByThemeOfDashboardAndOldUi : BookingFragmentByThemeOfDashBoard
    {
        public BookingFragmentByThemeOfDashboardAndOldUi(BookingFragmentViewModel viewModel) : base(viewModel) { }

        public override void RenderGrid()
        {
            Property.StepContent = new Components.Branch.OldUI.Book.VehicleSelectionView(ViewModel);
            Property.ShowStepContent = true;
        }
    }

    /// <summary>
    /// Center marker drawn as a fixed image over the map center. Every camera idle passes the new
    /// center to BookingProcess, so the source follows the map.
    /// </summary>
    public class CenterImageViewModel : ImageViewModel, ICameraIdledEvent
    {
        protected readonly BookingFragmentViewModel ViewModel;

        public CenterImageViewModel(BookingFragmentViewModel viewModel)
        {
            ViewModel = viewModel;
            // Tinted with the primary color only when Constants.IsMarkerTintColor is set;
            // otherwise the tint is transparent.
            TintColor = Constants.IsMarkerTintColor ? Core.Resources.Colors.Primary : Xamarin.Forms.Color.Transparent;
        }

        public virtual void CameraIdled(CameraPosition position)
        {
            ViewModel.BookingProcess.OnRegionChangeCompleted(position.Target);
        }

        public virtual void UpdateFromMarker(double lat, double lng)
        {
            //dothing
        }

        public virtual void TapMyLocationExecute(Position position, double zoom)
        {
            Logger.Debug("CenterImageViewModel TapMyLocationExecute không làm gì ");
        }

        public virtual bool IsMoveMap => true;
    }

    /// <summary>
    /// Center-marker variant that hides the image and draws a start pin on the map.
    /// IsNotRegionChange works as a one-shot gate.
    /// </summary>
    public class PinModelPin : CenterImageViewModel
    {
        public bool IsNotRegionChange { get; set; }

        public PinModelPin(BookingFragmentViewModel viewModel) : base(viewModel)
        {
            IsVisible = false;
        }

        public override void CameraIdled(CameraPosition position)
        {
            // After TapMyLocationExecute clears the gate, the next idle sets it, reports the
            // target and draws the pin. Later idles return here until the gate is cleared again.
            if (IsNotRegionChange) return;
            IsNotRegionChange = true;
            ViewModel.BookingProcess.OnRegionChangeCompleted(position.Target);
            ViewModel.MapManager.DrawStartMarker(position.Target);
        }

        public override void UpdateFromMarker(double lat, double lng)
        {
            ViewModel.MapManager.DrawStartMarker(new Position(lat, lng));
        }

        public override void TapMyLocationExecute(Position position, double zoom)
        {
            IsNotRegionChange = false;
            CameraIdled(new CameraPosition(position, zoom));
        }

        public override bool IsMoveMap => false;
    }

    /// <summary>
    /// Base route strategy for taxi bookings: the button moves to the confirm fragment, and the
    /// source location decides route support.
    /// </summary>
    public class BookingFragmentByRoute
    {
        protected BookingFragmentViewModel ViewModel { get; }

        protected ActiveBookedStore ActiveBooked => SessionStore.ActiveBooked;
        public LabelLabelViewModel<string, string, Xamarin.Forms.View> BookingButton { get; set; }

        public BookingFragmentByRoute(BookingFragmentViewModel viewModel)
        {
            ViewModel = viewModel;
            // Init is virtual and called from this constructor, so subclass overrides run before
            // their own constructor bodies.
            Init(viewModel);
        }

        protected virtual void Init(BookingFragmentViewModel viewModel)
        {
            viewModel.NextFragment.SetTaxiRoute(viewModel.BookingPageViewModel);
            BookingButton = new LabelLabelViewModel<string, string, Xamarin.Forms.View>(() => BookingTrip()) { Text = Strings.BookTaxiBtn };
            BookingButton.Model = viewModel.NextFragment.CreateBookingButtonView(BookingButton);
        }

        public virtual void BookingTrip(ScheduleOrder oldOrder = null)
        {
            ViewModel.BookingProcess.ShowConfirmFragment();
        }

        public virtual void UpdateRouteBySourceAdd(double lat, double lng, Action callback = null)
        {
            ActiveBooked.UpdateRouteBySourceAdd(lat, lng, callback);
        }

        public virtual bool UpdateLandmarkRouteVehicle(double lat, double lng)
        {
            // A non-empty route from ActiveBooked means the location is served, so the support
            // view is shown and true returned. The callback refreshes the view when the route
            // changes.
            var validRoute = ActiveBooked.UpdateFullByLocation(lat, lng, () => ViewModel.UpdateViewWhenChangedRoute());
            if (!validRoute.IsEmpty())
            {
                ViewModel.BookingProcess.ShowLandmarkSupportView(lat, lng);
                return true;
            }

            ViewModel.BookingProcess.ShowLandmarkNotSupportView();
            return false;
        }

        public virtual Xamarin.Forms.View ShoppingCardView { get; }
    }

    /// <summary>
    /// Delivery route strategy: every location counts as supported and the button opens order
    /// confirmation.
    /// </summary>
    public class BookingFragmentByRouteOfDelivery : BookingFragmentByRoute
    {
        public BookingFragmentByRouteOfDelivery(BookingFragmentViewModel viewModel) : base(viewModel) { }

        protected override void Init(BookingFragmentViewModel viewModel)
        {
            // ViewModel is already assigned by the base constructor, so it is the same object as
            // viewModel.
            viewModel.NextFragment.SetDeliveryRoute(ViewModel.BookingPageViewModel);
            BookingButton = new LabelLabelViewModel<string, string, Xamarin.Forms.View>(() => BookingTrip()) { Text = Strings.DeliveryButton };
            BookingButton.Model = viewModel.NextFragment.CreateBookingButtonView(BookingButton);
        }

        public override void BookingTrip(ScheduleOrder oldOrder = null)
        {
            // A route with no vehicles (null or empty list) cannot take an order, so a toast is
            // shown instead.
            var vehicles = ActiveBooked.GetVehiclesInRoute();
            if (vehicles == null || vehicles.Count == 0)
            {
                Toast.Show(Strings.NoServiceTypeToOrder);
                return;
            }

            ViewModel.BookingProcess.ShowConfirmOrderFragment();
        }

        /// <summary>
        /// Left empty so that source changes never update the route for delivery.
        /// </summary>
        public override void UpdateRouteBySourceAdd(double lat, double lng, Action callback = null)
        {
        }

        public override bool UpdateLandmarkRouteVehicle(double lat, double lng)
        {
            ViewModel.BookingProcess.ShowLandmarkSupportView(lat, lng);
            return true;
        }

        public override Xamarin.Forms.View ShoppingCardView { get; }
    }

    /// <summary>
    /// Multi-order delivery strategy with a shopping-cart badge fed by SessionStore messages.
    /// </summary>
    public class BookingFragmentByRouteOfDeliveryMulti : BookingFragmentByRoute
    {
        public LabelViewModel<int> ShoppingCardVm { get; set; }

        public BookingFragmentByRouteOfDeliveryMulti(BookingFragmentViewModel viewModel) : base(viewModel)
        {
            // Each message is unsubscribed before subscribing, so this instance holds one handler
            // per message. ShoppingCardVm already exists here because Init ran in the base
            // constructor.
            Xamarin.Forms.MessagingCenter.Unsubscribe<SessionStore>(this, "AddToCard");
            Xamarin.Forms.MessagingCenter.Subscribe<SessionStore, int>(this, "AddToCard", (sender, i) =>
            {
                // The message payload replaces the badge count.
                ShoppingCardVm.Text = i;
            });

            Xamarin.Forms.MessagingCenter.Unsubscribe<SessionStore>(this, "BookOrderNow");
            Xamarin.Forms.MessagingCenter.Subscribe<SessionStore>(this, "BookOrderNow", (sender) =>
            {
                Logger.Debug("MessagingCenter MessagingCenterKey.BookOrderNow ", $"ViewModel.BookingPageViewModel.Id = {ViewModel.BookingPageViewModel.Id}");
                // BookOrderNow brings the app back to this booking page by its Id.
                PageMap.GoToPage(ViewModel.BookingPageViewModel.Id);
            });
        }

        protected override void Init(BookingFragmentViewModel viewModel)
        {
            viewModel.NextFragment.SetDeliveryRoute(ViewModel.BookingPageViewModel);
            BookingButton = new LabelLabelViewModel<string, string, Xamarin.Forms.View>(() => BookingTrip()) { Text = Strings.DeliveryButton };
            BookingButton.Model = viewModel.NextFragment.CreateBookingButtonView(BookingButton);
            // The badge starts from the stored order count for the signed-in user's phone.
            ShoppingCardVm = new LabelViewModel<int>(
                () =>
                {
                    PageMap.Next(new Components.Branch.DeliveryMulti.OrderListPage());
                }, 500)
            {
                Text = ScheduleOrderDao.Count(SessionStore.User.Phone)
            };
        }

        public override void BookingTrip(ScheduleOrder oldOrder = null)
        {
            // AddToCard goes back and then opens the order list. BookNow opens the list and, one
            // second later, removes this booking page from the navigation stack.
            PageMap.Next(new Components.Branch.Delivery.OrderConfirmPage(new ConfirmFragmentParam
            {
                OldScheduleOrder = oldOrder,
                AddToCard = async (type, order) =>
                {
                    await PageMap.GoBack();
                    PageMap.Next(new Components.Branch.DeliveryMulti.OrderListPage());
                },
                BookNow = async (order) =>
                {
                    PageMap.Next(new Components.Branch.DeliveryMulti.OrderListPage());
                    await Task.Delay(1000);
                    PageMap.RemoveCenterPage(ViewModel.BookingPageViewModel.Id);
                }
            }));
        }

        public override void UpdateRouteBySourceAdd(double lat, double lng, Action callback = null)
        {
        }

        public override bool UpdateLandmarkRouteVehicle(double lat, double lng)
        {
            ViewModel.BookingProcess.ShowLandmarkSupportView(lat, lng);
            return true;
        }

        /// <summary>
        /// Each read builds a new button. The badge is bound to ShoppingCardVm.Text, so messages
        /// update it; visibility is copied once and not bound.
        /// </summary>
        public override Xamarin.Forms.View ShoppingCardView
        {
            get
            {
                var tapGestureShoppingCard = new Xamarin.Forms.TapGestureRecognizer();
                // A tap runs the cart command when one is set and does nothing otherwise.
                tapGestureShoppingCard.Tapped += new ClickHandler((o, args) => ShoppingCardVm.CommandExecute?.Invoke()).Click;
                var shoppingCardButton = new Components.Branch.Delivery.ShoppingCardButton
                {
                    IconColor = Resources.Colors.White,
                    IconText = "\uF07A",
                    IconFontFamily = FontFamily.FontAwesome5ProLight,
                    VerticalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    IsVisible = ShoppingCardVm.IsVisible,
                    BadgeNumber = ShoppingCardVm.Text,
                    GestureRecognizers = { tapGestureShoppingCard }
                };

                shoppingCardButton.SetBinding(Components.Branch.Delivery.ShoppingCardButton.BadgeNumberProperty, "Text");
                shoppingCardButton.BindingContext = ShoppingCardVm;
                return shoppingCardButton;
            }
        }
    }
}
