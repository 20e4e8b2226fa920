using System.Linq;
using System.Windows.Input;
using Shared.Business.Components;
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Confirm;
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Register;
using Shared.Business.Models;
using Shared.Business.PartnerComponents.CynoVan.HighlightLocation;
using Shared.Business.Storage;
using Shared.Core.MVVM;
using Xamarin.Forms;

namespace Shared.Business.PartnerComponents.CynoVan.Book
{
    /// <summary>
    /// The CynoVan home: the greeting, pickup and destination, my-location, quick book (the car
    /// search takes it on), and the tabs: favourite places, offers (the promotion list), account.
    /// </summary>
    public class BookingConfirmOfXtViewModel : BookingFragmentViewModel, IConfirmBookingProcess
    {
        private bool _isQuickBookNotifyVisible;

        public BookingConfirmOfXtViewModel()
        {
            ConfirmBookingProcess = new ConfirmBookingProcess(this);
            ConfirmBookingProperty = new ConfirmBookingFragmentProperty
            {
                PromotionViewModel = new ConfirmIconTextViewModel(() => ConfirmBookingProperty.TappedPromotion(ConfirmBookingProcess))
            };
            SelfProperty = new SelfProperty
            {
                FullName = SessionStore.User.Name,
                AccountCommand = new DelegateCommand(RegisterUtils.ShowAccountPage, 500),
                FavoriteLocationCommand = new DelegateCommand(ShowFavoriteLocations, 500)
            };
        }

        public ConfirmBookingFragmentProperty ConfirmBookingProperty { get; }

        public ConfirmBookingProcess ConfirmBookingProcess { get; }

        public SelfProperty SelfProperty { get; }

        public BookingFragmentParam Param { get; private set; }

        public Thickness PaddingTop { get; } = new Thickness(0, 10);

        public Thickness PaddingBottom { get; } = new Thickness(0);

        /// <summary>The bubble that offers quick booking (once the pickup is known).</summary>
        public bool IsQuickBookNotifyVisible
        {
            get => _isQuickBookNotifyVisible;
            set => SetProperty(ref _isQuickBookNotifyVisible, value);
        }

        public void UpdateParam(BookingFragmentParam param)
        {
            Param = param;
        }

        protected override void InitBookingByRoute()
        {
            BookingByRoute = new HowRoute.BookingNowFragmentByRoute(this);
            Property.BookingButton = BookingByRoute.BookingButton;
        }

        protected override void SetContent()
        {
            base.SetContent();
            IsQuickBookNotifyVisible = ActiveBooked.IsValidSrcAddress();
        }

        /// <summary>Books now with the route's "all" vehicle type (else its first): the car search takes it on.</summary>
        public void BookingTrip()
        {
            var types = ActiveBooked.Route.VehicleTypes;
            ActiveBooked.VehicleType = types.FirstOrDefault(t => t.IsAll()) ?? types.FirstOrDefault();
            IsQuickBookNotifyVisible = false;
            ConfirmBookingProcess.BookCar(NextFragment);
        }

        /// <summary>The favourite places; the one used becomes the destination.</summary>
        private void ShowFavoriteLocations()
        {
            PageMap.Next(new HighlightLocationPage(new HighlightLocationPageParams
            {
                HandleAddress = address =>
                {
                    ActiveBooked.DstAddress = new BaAddress(address);
                    UpdateAddressText();
                }
            }));
        }
    }

    /// <summary>The home's own rows: the customer's name, the account and favourite places tabs.</summary>
    public class SelfProperty
    {
        public string FullName { get; set; }

        public ICommand AccountCommand { get; set; }

        public ICommand FavoriteLocationCommand { get; set; }
    }

    /// <summary>The CynoVan strategy: its home is the booking fragment; the later steps are the shared ones.</summary>
    public class NextFragmentOfXt : NextFragment
    {
        public NextFragmentOfXt(IPageViewModel pageViewModel) : base(pageViewModel)
        {
        }

        public override void ShowBookingFragment(BookingFragmentNavigationType navigationType)
        {
            IPageViewModel.ShowView(new BookingConfirmOfXt(new BookingFragmentParam { NavigationType = navigationType }), null);
        }
    }
}
