/*
 * Shows the active booking's route vehicle types as a list of equal-width items, lets the user
 * pick one and can show a price for the picked type. Construction reads the types from
 * SessionStore.ActiveBooked.Route, clears IsActive on all but the booked vehicle and wraps each
 * type in a VehicleTypeModel. Taps go through RouteTapCommand to VehicleTypeTapItem. Tapping an
 * inactive item makes it the active one and writes it back to the session; tapping the active item
 * toggles the price panel. VehicleTypeModel's IsActive setter writes through to the wrapped
 * VehicleType, so the session's objects change along with the list.
 */
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Main;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Core.Extender;
using Shared.Core.Log;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Shared.Core.Utilities;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Colors = Shared.Business.Resources.Colors;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Strings = Shared.Business.Resources.Strings;
namespace Shared.Business.Components.Branch.OldUI.Book
{
    public class VehicleSelectionViewModel : BaseViewModel
    {
        #region Constant

        /// <summary>
        /// The usable width is divided among at most this many items, so with more types each item
        /// still gets a third of the width.
        /// </summary>
        private const int VehicleTypeMaxItem = 3;

        #endregion

        #region Instance Properties

        private ObservableCollection<VehicleTypeModel> _vehicleTypeList;
        private int _vehicleTypeWidth;
        private bool _isEditToAddress;
        /// <summary>
        /// Toggled by tapping the already active item, and forced back to false when no price
        /// applies.
        /// </summary>
        private bool _isVisiblePrice;
        private Price _priceInfo;

        #endregion

        public BookingFragmentViewModel BookingFragmentViewModel
        {
            get;
            set;
        }

        public ObservableCollection<VehicleTypeModel> VehicleTypeList
        {
            get => _vehicleTypeList;
            set
            {
                SetProperty(ref _vehicleTypeList, value);
            }
        }

        public int VehicleTypeWidth
        {
            get => _vehicleTypeWidth;
            set => SetProperty(ref _vehicleTypeWidth, value);
        }

        public DelegateCommand<object> RouteTapCommand
        {
            get;
            set;
        }

        public bool IsVisiblePrice {
            get => this._isVisiblePrice;
            set => this.SetProperty(ref this._isVisiblePrice, value);
        }

        public Price PriceInfo {
            get => this._priceInfo;
            set => this.SetProperty(ref this._priceInfo, value);
        }

        #region Constructor

        public VehicleSelectionViewModel()
        {
            IsVisiblePrice = false;
            // The command receives the list's tap event args as a plain object, and
            // VehicleTypeTapItem checks them.
            RouteTapCommand = new DelegateCommand<object>(obj => VehicleTypeTapItem(obj), 500);
            UpdateVehicles();
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// On an empty type list it returns before anything is set, so VehicleTypeList and
        /// VehicleTypeWidth keep their defaults.
        /// </summary>
        private void UpdateVehicles()
        {
            Logger.Debug("VehicleSelectionViewModel ActiveBooked.Route.VehicleTypes=>>>>>>>>>>>>>", SessionStore.ActiveBooked.Route.VehicleTypes);
            List<VehicleType> vehicleTypes = SessionStore.ActiveBooked.Route.VehicleTypes;
            if (vehicleTypes.IsEmpty())
            {
                return;
            }
            VehicleTypeWidth = CalcWidth(vehicleTypes.Count);
            foreach (var type in vehicleTypes)
            {
                // The session's own VehicleType objects are changed here. Types whose VehicleId
                // matches the booked vehicle keep whatever IsActive they already had.
                if (type.VehicleId != SessionStore.ActiveBooked.VehicleType.VehicleId)
                {
                    type.IsActive = false;
                }
            }
            // Each model copies IsActive from its VehicleType in its constructor, so the clearing
            // loop has to run first.
            VehicleTypeList = vehicleTypes.Select((type) =>
            {
                return new VehicleTypeModel(type);
            }).ToObservableCollection();
        }

        /// <summary>
        /// Example: a device width of 380 leaves 360; two types give 180 each, five types give 360
        /// / 3 = 120. A count of zero never gets here, because UpdateVehicles returns early on an
        /// empty list.
        /// </summary>
        private int CalcWidth(int count)
        {
            var width = Utils.DeviceWidth - 20;
            if (count <= VehicleTypeMaxItem)
            {
                return width / count;
            }
            return width / VehicleTypeMaxItem;
        }

        private void VehicleTypeTapItem(object obj)
        {
            var item = obj as ItemTappedEventArgs;
            // Ignores taps on rows that are not records and taps that carry no data.
            if (item == null || item.ItemType != ItemType.Record || item.ItemData == null) return;
            var model = (VehicleTypeModel)item.ItemData;

            // The IsActive setter also changes opacity and VehicleType.IsActive. IsVisiblePrice is
            // left unchanged here, so an open price panel stays open and is refilled for the newly
            // chosen vehicle.
            if (!model.IsActive)
            {
                foreach (var type in VehicleTypeList)
                {
                    type.IsActive = false;
                }
                model.IsActive = true;
                SessionStore.ActiveBooked.VehicleType = model.VehicleType;
            }
            else
            {
                // Tapping the item that is already active only shows or hides its price.
                IsVisiblePrice = !IsVisiblePrice;
            }

            if (!IsVisiblePrice) return;

            // Vehicle types for which IsAll is true never show a price.
            if (Shared.Business.Components.Home.Main.BookingUtils.IsAll(model.VehicleType))
            {
                IsVisiblePrice = false;
                return;
            }
            
            // A null result from GetPrice, for example when the booking has no company, closes the
            // panel.
            PriceInfo = GetPrice(model, SessionStore.ActiveBooked.Company);
            if (PriceInfo == null)
            {
                IsVisiblePrice = false;
            }
        }

        /// <summary>
        /// Returns null for a missing type or company, a company key of zero or less, or a model
        /// whose own IsVisiblePrice is true. Otherwise it returns the first session price whose
        /// CompanyId equals the company key and whose ListVehicleTypes contains the vehicle id. For
        /// example, key 7 and vehicle id 3 match the first entry with CompanyId 7 that lists 3.
        /// </summary>
        public Price GetPrice(VehicleTypeModel type, Company company)
        {
            if (type == null || company == null || company.CompanyKey <= 0 || type.IsVisiblePrice)
            {
                return null;
            }

            var price = SessionStore.Current.Prices.Find(entry => entry.CompanyId == company.CompanyKey && entry.ListVehicleTypes.Any(i => i == type.VehicleType.VehicleId));
            Logger.Debug("GetPrice ====", price);

            return price;
        }

        #endregion

    }

    public partial class VehicleTypeModel : BindableBase
    {
        private string _vehicleName;
        private bool _isVisibleMoneyUnit;
        private string _vehicleImage;
        private double _opacity;
        private bool _isActive;
        private LabelLabelViewModel _priceEstimate;
        private string _distance;
        private string _originPrice;
        private bool _showOriginPrice;
        private bool _isPromotion;
        private bool _isDescription;
        private string _promotionCode;
        private string _description;

        public VehicleType VehicleType
        {
            get;
            set;
        }

        public string VehicleName
        {
            get => _vehicleName;
            set
            {
                SetProperty(ref _vehicleName, value);
            }
        }

        public string VehicleImage
        {
            get => _vehicleImage;
            set
            {
                SetProperty(ref _vehicleImage, value);
            }
        }

        public bool IsVisibleMoneyUnit
        {
            get => _isVisibleMoneyUnit;
            set
            {
                SetProperty(ref _isVisibleMoneyUnit, value);
            }
        }

        public double Opacity
        {
            get => _opacity;
            set => SetProperty(ref _opacity, value);
        }

        /// <summary>
        /// Selection state is kept in three places at once: this flag, Opacity (1 when active, 0.2
        /// when not) and the wrapped VehicleType. VehicleType must therefore be assigned before
        /// IsActive is set, as the constructor does.
        /// </summary>
        public bool IsActive
        {
            get => _isActive;
            set
            {
                SetProperty(ref _isActive, value);
                Opacity = _isActive ? 1 : 0.2;
                VehicleType.IsActive = _isActive;
            }
        }

        public bool IsVisiblePrice { get; set; }

        public DelegateCommand ErrorCommand
        {
            get;
            set;
        }

        public VehicleTypeModel(VehicleType vehicle)
        {
            // TintColor starts as transparent until the vehicle resource supplies a colour.
            _tintColor = Color.Transparent;
            VehicleType = vehicle;
            IsActive = VehicleType.IsActive;
            // GetVehicleResource returns a pair: the image goes to VehicleImage and the colour
            // goes to TintColor.
            var serviceIcon = Shared.Business.Components.Home.Main.BookingUtils.GetVehicleResource(vehicle);
            TintColor = serviceIcon.Item2;
            VehicleImage = serviceIcon.Item1;
            // When GetName returns null for the session language, the name falls back to the
            // all-types caption.
            VehicleName = Shared.Business.Components.Home.Main.BookingUtils.GetName(vehicle, SessionStore.Current.Language) ?? Strings.CarTypeAll;
            // ErrorCommand replaces the image with a seat-count icon in the primary colour.
            ErrorCommand = new DelegateCommand(SetDefaultVehicleImage, 500);
        }

        private void SetDefaultVehicleImage()
        {
            // With no VehicleType, or no seat value, a seat count of 0 is used to pick the icon.
            this.VehicleImage = Shared.Business.Components.Home.Main.BookingUtils.GetIconBySeatNumber(VehicleType?.Seat ?? 0);
            this.TintColor = Colors.Primary;
        }

        public LabelLabelViewModel PriceEstimate
        {
            get => _priceEstimate;
            set
            {
                SetProperty(ref _priceEstimate, value);
            }
        }

        public string Distance
        {
            get => _distance;
            set
            {
                SetProperty(ref _distance, value);
            }
        }

        public bool ShowOriginPrice
        {
            get => _showOriginPrice;
            set
            {
                SetProperty(ref _showOriginPrice, value);
            }
        }

        public string OriginPrice
        {
            get => _originPrice;
            set
            {
                SetProperty(ref _originPrice, value);
            }
        }

        public bool IsPromotion
        {
            get => _isPromotion;
            set
            {
                SetProperty(ref _isPromotion, value);
            }
        }

        public bool IsDescription
        {
            get => _isDescription;
            set
            {
                SetProperty(ref _isDescription, value);
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                SetProperty(ref _description, value);
                // IsDescription follows the text, so a null or empty description hides it.
                IsDescription = !string.IsNullOrEmpty(value);
            }
        }

        public string PromotionCode
        {
            get => _promotionCode;
            set
            {
                SetProperty(ref _promotionCode, value);
                // IsPromotion is true only while a non-empty promotion code is set.
                IsPromotion = !string.IsNullOrEmpty(value);
            }
        }

        public Color TintColor
        {
            get => _tintColor;
            set => SetProperty(ref _tintColor, value);
        }
    }

}
