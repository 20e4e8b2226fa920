using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Home.Main.Maps;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Constant;
using Shared.Business.Storage.Preference;
using Shared.Connect.Constant;
using Shared.Connect.Http.Core;
using Shared.Connect.Http.OrderTrip;
using Shared.Core.Model;
using Shared.Core.MVVM;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Home.Confirm
{
    /// <summary>The fragment a booking is confirmed in, as its process sees it.</summary>
    public interface IConfirmBookingProcess
    {
        ConfirmBookingFragmentProperty ConfirmBookingProperty { get; }

        MapManager MapManager { get; }

        NextFragment NextFragment { get; }
    }

    /// <summary>
    /// The confirmation's process: prices the trip with the backend (CheckPriceAndSaleOffCodeV5:
    /// the route, its distance, each vehicle type's price and the promo code's discount) and books it.
    /// </summary>
    public class ConfirmBookingProcess : BookingSuperProcess
    {
        private readonly IConfirmBookingProcess _view;

        public ConfirmBookingProcess(IConfirmBookingProcess view)
        {
            _view = view;
        }

        /// <summary>Prices the trip from pickup to destination; callback(false) when no route or price came back.</summary>
        public async Task CheckPriceAndSaleOffCode(PromotionActionType type, bool isChangeAddress, Action<bool> callback)
        {
            await PriceCheck(type)
                .OnError((code, response) => callback(false))
                .OnComplete(response =>
                {
                    var priced = !string.IsNullOrEmpty(response.Polyline) && response.ChildPrices?.Count > 0;
                    if (priced)
                    {
                        ActiveBooked.DistanceAb = response.Distance;
                        ActiveBooked.IsOverDistance = response.IsOverDistance;
                        ActiveBooked.ChildPrices = response.ChildPrices;
                        if (ActiveBooked.PromotionStore != null)
                        {
                            ActiveBooked.PromotionStore.Status = response.SaleCodeStatus;
                            ActiveBooked.PromotionStore.Message = response.Message;
                        }

                        if (isChangeAddress) _view.MapManager.DrawPolyline(response.Polyline);
                        _view.ConfirmBookingProperty.ReLoadActiveVehicleTypeModel().UpdatePromotion().UpdateRouteNotification();
                    }

                    callback(priced);
                });
        }

        /// <summary>The backend's price check (CheckPriceAndSaleOffCodeV5) of the trip from pickup to destination.</summary>
        public static HttpJsonAction<CheckPriceAndSaleOffCodeRequestV5, CheckPriceAndSaleOffCodeResponseV5> PriceCheck(PromotionActionType type)
        {
            var user = SessionStore.User;
            return new CheckPriceAndSaleOffCodeV5Controller()
                .IsWaiting(true)
                .OnSubscribe(new CheckPriceAndSaleOffCodeRequestV5
                {
                    CompanyId = ActiveBooked.Company?.CompanyKey ?? 0,
                    SaleCode = ActiveBooked.PromotionStore?.Code,
                    UserName = user.Phone,
                    Password = user.Password,
                    RouterId = ActiveBooked.Route?.RouteId ?? 0,
                    FromCoordinate = new LatLng { Lat = ActiveBooked.SrcAddress.Lat, Lng = ActiveBooked.SrcAddress.Lng },
                    ToCoordinate = new LatLng { Lat = ActiveBooked.DstAddress.Lat, Lng = ActiveBooked.DstAddress.Lng },
                    PromoteUseType = type
                });
        }

        /// <summary>The promo code picked (empty: none); the trip is priced again with it.</summary>
        public async Task ApplyPromotion(string code)
        {
            ActiveBooked.PromotionStore = string.IsNullOrEmpty(code) ? null : new PromotionStore { Code = code };
            await CheckPriceAndSaleOffCode(PromotionActionType.None, false, priced =>
            {
                if (ActiveBooked.PromotionStore != null && !ActiveBooked.IsValidPromotion()) Core.Dialog.Toast.Show(ActiveBooked.PromotionStore.Message);
            });
        }

        public void ActionBookCar()
        {
            BookCar(_view.NextFragment);
        }

        /// <summary>Books the trip: the pickup and destination go to the history, the car search takes it on.</summary>
        public static void BookCar(NextFragment nextFragment)
        {
            SharedCache.LastLocation = ActiveBooked.SrcAddress;
            ActiveBooked.State = BookedStep.Start;
            BookingUtils.AddAddressToHistory();
            nextFragment.ShowViewCarFragment();
        }
    }

    /// <summary>
    /// What the confirmation binds besides the booking fragment's: the vehicle type chosen with its
    /// price, the note, the promo code, the route's notice and the call to the company.
    /// </summary>
    public class ConfirmBookingFragmentProperty : BindableBase
    {
        private VehicleTypeModel _activeVehicleTypeModel;

        public ConfirmBookingFragmentProperty()
        {
            NoteViewModel = new ConfirmIconTextViewModel(TappedNote) { Text = ActiveBooked.Comment };
            ShowVehicleTypes = new DelegateCommand(() => PageMap.NavigationNextPage.ShowVehicleTypePopup(new VehicleTypeParam
            {
                AcceptAction = type => ReLoadActiveVehicleTypeModel()
            }), 500);
        }

        private static ActiveBookedStore ActiveBooked => SessionStore.ActiveBooked;

        public VehicleTypeModel ActiveVehicleTypeModel
        {
            get => _activeVehicleTypeModel;
            set => SetProperty(ref _activeVehicleTypeModel, value);
        }

        public ConfirmIconTextViewModel PromotionViewModel { get; set; }

        public ConfirmIconTextViewModel NoteViewModel { get; }

        public ICommand CallCompanyCommand { get; set; }

        public ICommand ShowVehicleTypes { get; }

        public LabelViewModel RouteNotification { get; } = new LabelViewModel { IsVisible = false };

        /// <summary>The promotion list; the code picked prices the trip again.</summary>
        public void TappedPromotion(ConfirmBookingProcess process)
        {
            PageMap.Next(new PromotionPage(async code =>
            {
                PageMap.Back();
                await process.ApplyPromotion(code);
            }));
        }

        public void CallCompany(NextFragment nextFragment)
        {
            PageMap.ShowCallPopup(null);
        }

        private void TappedNote()
        {
            ShowNotePopup(note => NoteViewModel.TextColor = string.IsNullOrWhiteSpace(note) ? Color.Black : Core.Resources.Colors.Primary);
        }

        /// <summary>The note for the driver, typed in a popup; OK keeps it (ActiveBooked.Comment), then done.</summary>
        public static async void ShowNotePopup(Action<string> done)
        {
            var entry = new Entry { Placeholder = Strings.BookNotesTitle, Text = ActiveBooked.Comment };
            var ok = new Button { Text = Core.Resources.Strings.BtnOk };
            ok.Clicked += async (sender, e) =>
            {
                ActiveBooked.Comment = entry.Text;
                await LfPopupPage.DismissAsync();
                done?.Invoke(entry.Text);
            };
            await LfPopupPage.Show(new LfPopupPage
            {
                Content = new Frame { BackgroundColor = Color.White, Margin = 24, VerticalOptions = LayoutOptions.Center, Content = new StackLayout { Children = { entry, ok } } }
            });
        }

        /// <summary>The promo code row: the code applied, else the hint.</summary>
        public ConfirmBookingFragmentProperty UpdatePromotion()
        {
            var valid = ActiveBooked.IsValidPromotion();
            PromotionViewModel.Text = valid ? ActiveBooked.PromotionStore.Code : Strings.BookPromotionTitle;
            PromotionViewModel.TextColor = valid ? Core.Resources.Colors.Primary : Color.Black;
            return this;
        }

        /// <summary>The route's notice: shown when the trip is longer than the route allows.</summary>
        public ConfirmBookingFragmentProperty UpdateRouteNotification()
        {
            RouteNotification.Text = Strings.BookOverDistance;
            RouteNotification.IsVisible = ActiveBooked.IsOverDistance;
            return this;
        }

        /// <summary>The vehicle type chosen (else the route's first) with its price from the last price check.</summary>
        public ConfirmBookingFragmentProperty ReLoadActiveVehicleTypeModel()
        {
            var types = new VehicleTypeViewModel().DataSet;
            ActiveVehicleTypeModel = types?.FirstOrDefault(t => t.Model.VehicleId == ActiveBooked.VehicleType?.VehicleId) ?? types?.FirstOrDefault();
            ActiveBooked.VehicleType = ActiveVehicleTypeModel?.Model;
            ActiveBooked.PromotionStore?.Update();
            return this;
        }
    }

    /// <summary>A row of the confirmation with an icon and a text (note, promo code).</summary>
    public class ConfirmIconTextViewModel : LabelViewModel
    {
        private Color _textColor = Color.Black;

        public ConfirmIconTextViewModel(Action command) : base(command, 500)
        {
        }

        public Color TextColor
        {
            get => _textColor;
            set => SetProperty(ref _textColor, value);
        }
    }

    /// <summary>A vehicle type of the picker and of the confirmation: the tile's model, with its VehicleType as Model.</summary>
    public class VehicleTypeModel : Branch.OldUI.Book.VehicleTypeModel
    {
        public VehicleTypeModel(Storage.Bo.VehicleType vehicle) : base(vehicle)
        {
        }

        public Storage.Bo.VehicleType Model => VehicleType;
    }
}
