using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Shared.Business.Components.Branch.OldUI.Book;
using Shared.Business.Components.Home.Main;
using Shared.Connect.Constant;
using Shared.Connect.Http.OrderTrip;
using Shared.Core.MVVM;
using Xamarin.Forms;

namespace Shared.Business.Components.Home.Confirm
{
    /// <summary>
    /// The booking confirmation fragment: pickup and destination, the vehicle type chosen, note,
    /// promotion, calling the company, and Book (which the car search takes on).
    /// </summary>
    public abstract class ConfirmFragmentViewModel : MainViewModel
    {
        private string _fromAddress;
        private string _toAddress;
        private VehicleTypeModel _activeVehicleTypeModel;

        protected ConfirmFragmentViewModel()
        {
            Property.MyLocationViewModel = new ViewViewModel(null);
            RightToAddressCommand = new DelegateCommand(RightToAddressExecute, 500);
            CallCompanyCommand = new DelegateCommand(() => PageMap.ShowCallPopup(null), 500);
        }

        public string FromAddress
        {
            get => _fromAddress;
            set => SetProperty(ref _fromAddress, value);
        }

        public string ToAddress
        {
            get => _toAddress;
            set => SetProperty(ref _toAddress, value);
        }

        public VehicleTypeModel ActiveVehicleTypeModel
        {
            get => _activeVehicleTypeModel;
            set => SetProperty(ref _activeVehicleTypeModel, value);
        }

        public TextViewModel PromotionViewModel { get; } = new TextViewModel();

        public TextViewModel NoteViewModel { get; } = new TextViewModel();

        public ICommand RightToAddressCommand { get; }

        public ICommand CallCompanyCommand { get; }

        /// <summary>The vehicle-type picker: the type picked is shown.</summary>
        public ICommand ShowTypeCarCommand => new DelegateCommand(() => PageMap.NavigationNextPage.ShowVehicleTypePopup(new VehicleTypeParam
        {
            AcceptAction = type => ActiveVehicleTypeModel = type
        }), 500);

        /// <summary>The promotion list: the code picked is checked with the backend's price check, kept for the booking and shown when valid.</summary>
        public ICommand PromotionCommand => new DelegateCommand(() => PageMap.Next(new PromotionPage(async code =>
        {
            PageMap.Back();
            ActiveBooked.PromotionStore = string.IsNullOrEmpty(code) ? null : new Storage.PromotionStore { Code = code };
            if (ActiveBooked.PromotionStore != null && ActiveBooked.IsValidDstAddress())
                await ConfirmBookingProcess.PriceCheck(PromotionActionType.None).OnComplete(response =>
                {
                    ActiveBooked.PromotionStore.Status = response.SaleCodeStatus;
                    ActiveBooked.PromotionStore.Message = response.Message;
                    if (!ActiveBooked.IsValidPromotion()) Core.Dialog.Toast.Show(response.Message);
                });
            PromotionViewModel.Text = ActiveBooked.IsValidPromotion() ? code : null;
        })), 500);

        public ICommand NoteCommand => new DelegateCommand(() => ConfirmBookingFragmentProperty.ShowNotePopup(note => NoteViewModel.Text = note), 500);

        /// <summary>Book: the car search takes the booking on.</summary>
        public ICommand BookingCarCommand => new DelegateCommand(() => ConfirmBookingProcess.BookCar(BookingPageViewModel.NextFragment), 500);

        protected override void SetContent()
        {
            FromAddress = ActiveBooked.SrcAddress?.FormattedAddress;
            ToAddress = ActiveBooked.DstAddress?.FormattedAddress;
            var vehicle = ActiveBooked.VehicleType ?? ActiveBooked.Route?.VehicleTypes.FirstOrDefault();
            ActiveVehicleTypeModel = vehicle == null ? null : new VehicleTypeModel(vehicle);
        }

        /// <summary>The destination's clear button.</summary>
        protected virtual void RightToAddressExecute()
        {
            ActiveBooked.DstAddress = null;
            ToAddress = null;
        }
    }

    /// <summary>A line of text with its colour.</summary>
    public class TextViewModel : BindableBase
    {
        private string _text;

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public Color TextColor => Color.Black;
    }

    /// <summary>The confirmation step's process; it tells the fragment when the trip's distance (DistanceAb) is known.</summary>
    public class ConfirmProcess : BookingSuperProcess
    {
        /// <summary>Measures the trip with the backend's price check, as the new confirmation prices it: ActiveBooked.DistanceAb is set and "DistanceAb" sent.</summary>
        public Task MeasureDistance() => ConfirmBookingProcess.PriceCheck(PromotionActionType.PickAddress).OnComplete(response =>
        {
            ActiveBooked.DistanceAb = response.Distance;
            MessagingCenter.Send(this, "DistanceAb", response.Distance);
        });

        /// <summary>The vehicle type's price less the promo code's discount (empty when not priced).</summary>
        public static string FormatPriceByPromotionOfAllVehicle(Storage.ActiveBookedStore activeBooked, VehicleWithPriceV3 price) =>
            price == null ? string.Empty : Business.Utils.FormatNumber(System.Math.Max(0, price.Price - (activeBooked.IsValidPromotion() ? price.ValueSale : 0)));

        /// <summary>The vehicle type's price before the discount (empty when not priced).</summary>
        public static string FormatPriceOfAllVehicle(Storage.ActiveBookedStore activeBooked, VehicleWithPriceV3 price) =>
            price == null ? string.Empty : Business.Utils.FormatNumber(price.Price);
    }
}
