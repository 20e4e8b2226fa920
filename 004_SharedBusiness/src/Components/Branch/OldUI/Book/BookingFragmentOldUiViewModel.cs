/*
 * Backs the older booking screen: it turns the active booking's route vehicle types into a row of
 * tappable items, at most three per screen width, and asks for a fare when an item is tapped. Map
 * work and pin taps are handed to the BookingProcessOldUi that CreateBookingProcess supplies.
 * Route changes come in as "SelectedRoute" messages, which pass the route to the booking process
 * and then rebuild the vehicle list. SetContent hooks the map's PinClicked event and OnReplace
 * unhooks it, so the two calls must come in pairs. A fare is looked up in the session prices by
 * company and vehicle id and sent out as a "SelectedPrice" message.
 */
using Syncfusion.DataSource.Extensions;
using Shared.Business.Storage.Bo;
using Shared.Business.Utilities;
using Shared.Core.Constant;
using Shared.Core.Extender;
using Shared.Core.Log;
using Shared.Core.MVVM;
using Shared.Core.Utilities;
using Shared.Core.Widget;
using Shared.Core.Model;
using Shared.Core.Resources;
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Main;
using Shared.Business.Resources;
using Shared.Business.Models;
using Shared.Business.Storage;
using Rg.Plugins.Popup.Services;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Realms;
using Rg.Plugins.Popup.Pages;
using Shared.Business.Models.Extender;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Shared.Business.Constant;

namespace Shared.Business.Components.Branch.OldUI.Book
{
    public class BookingFragmentOldUiViewModel : BookingFragmentViewModel
    {
        /// <summary>
        /// Column cap used by CalcWidth: with more vehicle types than this, each cell still gets a
        /// third of the width.
        /// </summary>
        private const int VehicleTypeMaxItem = 3;
        private ObservableCollection<VehicleTypeModel> _vehicleTypeList;
        public ObservableCollection<VehicleTypeModel> VehicleTypeList
        {
            get => _vehicleTypeList;
            set => SetProperty(ref _vehicleTypeList, value);
        }

        
        /// <summary>
        /// Cell width for each vehicle type, set by UpdateVehicles from CalcWidth before the list
        /// itself is replaced.
        /// </summary>
        private int _vehicleTypeWidth;
        public int VehicleTypeWidth { 
            get => _vehicleTypeWidth;
            set => SetProperty(ref _vehicleTypeWidth, value);
        }


        /// <summary>
        /// Becomes true in SetContent once the destination is valid, or whenever the destination
        /// view is shown.
        /// </summary>
        private bool _isEditToAddress;
        public bool IsEditToAddress
        {
            get => _isEditToAddress;
            set => SetProperty(ref _isEditToAddress, value);
        }


        public DelegateCommand<object> RouteTapCommand { get; set; }
        public DelegateCommand<string> SFromAddressChangeCommand { get; set; }
        public DelegateCommand<string> SToAddressChangeCommand { get; set; }
        /// <summary>
        /// Starts false and is set true only after a fare is found in VehicleTypeTapItem; no code
        /// here sets it back to false.
        /// </summary>
        private bool _isVisiblePrice;
        public bool IsVisiblePrice
        {
            get => _isVisiblePrice;
            set => SetProperty(ref _isVisiblePrice, value);
        }

        /// <summary>
        /// Is null if BookingProcess is not the old-UI type; CreateBookingProcess is overridden so
        /// that it is.
        /// </summary>
        public BookingProcessOldUi BookingProcessOldUi => BookingProcess as BookingProcessOldUi;
        
        public BookingFragmentOldUiViewModel()
        {

            IsVisiblePrice = false;
            RouteTapCommand = new DelegateCommand<object>(VehicleTypeTapItem, 500);
            SFromAddressChangeCommand = new DelegateCommand<string>(SFromAddressChange, 500);
            SToAddressChangeCommand = new DelegateCommand<string>(SToAddressChange, 500);
            // UpdateVehicles runs after PressRouteTab so that it reads the route as that call
            // leaves it.
            MessagingCenter.Subscribe<RouteSelectionTabsVm, Route>(this, "SelectedRoute", (sender, value) =>
            {
                BookingProcess.PressRouteTab(value);
                UpdateVehicles();
            });
        }

        protected override BookingProcess CreateBookingProcess() => new BookingProcessOldUi(this);

        /// <summary>
        /// Ignores the navigation type; the padding comes only from TopHeight and BottomHeight.
        /// </summary>
        protected override void PaddingMap(BookingFragmentNavigationType type)
        {
            MapManager.SetPaddingMap(new Thickness(0,TopHeight ,0 , BottomHeight));
        }


        /// <summary>
        /// Shows route tabs only when the region has more than one route; a null chain, zero or one
        /// route, or any exception shows the vehicle title instead.
        /// </summary>
        protected override void RenderFooterView()
        {
            try
            {
                if (ActiveBooked?.ActiveRegion?.Routes?.Count > 1)
                {
                    Property.StepContent = new RouteSelectionTabs();
                }
                else
                {
                    Property.StepContent = new SelectionVehicleTitle();
                }

            }
            catch (Exception ex)
            {
                Logger.Debug("BookingFragmentOldUiViewModel RenderGrid Exception", ex);
                Property.StepContent = new SelectionVehicleTitle();
            }
        }

        /// <summary>
        /// The base content is set up first. The handler is added again on every call, and
        /// OnReplace removes only one subscription.
        /// </summary>
        protected override void SetContent()
        {
            base.SetContent();
            UpdateVehicles();
            MapManager.MapView.PinClicked += PinClickedStartMarker;
            IsEditToAddress = ActiveBooked.IsValidDstAddress();
        }
        /// <summary>
        /// Integer division. For example, with a device width of 380 the usable width is 360, so 2
        /// types get 180 each and 5 types get 120 each. UpdateVehicles never calls this with zero.
        /// </summary>
        private int CalcWidth(int count)
        {
            var deviceWidth = Utils.DeviceWidth - 20; //10 padding left, 10 padding right
            if (count <= VehicleTypeMaxItem) return deviceWidth / count;
            return (deviceWidth / VehicleTypeMaxItem);
        }



        /// <summary>
        /// An empty list returns early and keeps the earlier list and width.
        /// </summary>
        private void UpdateVehicles()
        {
            Logger.Debug("BookingFragmentOldUiViewModel ActiveBooked.Route.VehicleTypes=>>>>>>>>>>>>>", ActiveBooked.Route.VehicleTypes);
            if (ActiveBooked.Route.VehicleTypes.IsEmpty()) return;
            VehicleTypeWidth = CalcWidth(ActiveBooked.Route.VehicleTypes.Count);
            VehicleTypeList = ActiveBooked.Route.VehicleTypes.Select(type => new VehicleTypeModel(type)).ToObservableCollection();
        }

        /// <summary>
        /// Only record taps from the Syncfusion list are handled. Example while IsVisiblePrice is
        /// false: the first tap activates the item with no fare, and a second tap on the same item
        /// requests the fare. Once a fare has been shown, any tap on a different item requests its
        /// fare straight away.
        /// </summary>
        private void VehicleTypeTapItem(object obj)
        {
            if (obj is Syncfusion.ListView.XForms.ItemTappedEventArgs args) {
                if (args.ItemType != ItemType.Record) return;
                if (args.ItemData == null) return;

                var item = (VehicleTypeModel)args.ItemData;
                // showPrice decides whether the fare is requested: for a newly chosen item it keeps
                // the current IsVisiblePrice, and for a second tap on the active item it is the
                // inverse of IsVisiblePrice.
                var showPrice = IsVisiblePrice;
                if (!item.IsActive)
                {
                    // Clearing every item before activating the tapped one leaves exactly one
                    // active item in the list.
                    foreach (var vehicleType in VehicleTypeList)
                    {
                        vehicleType.IsActive = false;
                    }                   
                    item.IsActive = true;                    
                    ActiveBooked.VehicleType = item.VehicleType;
                }
                else
                {
                    ActiveBooked.VehicleType = item.VehicleType;
                    showPrice = !IsVisiblePrice;
                }

                if (!showPrice) return;
                // Gives null, and so no message, when the item's own IsVisiblePrice is set or the
                // company key is not positive.
                var price = GetPrice(item, ActiveBooked.Company);
                if (price == null) return;
                IsVisiblePrice = true;
                MessagingCenter.Send(this, "SelectedPrice", price);
            }
           
        }


        /// <summary>
        /// Text arrives only through the command; it is dropped unless a valid source address
        /// already exists.
        /// </summary>
        private void SFromAddressChange(string address)
        {
            if (ActiveBooked.IsValidSrcAddress())
            {
                ActiveBooked.SrcAddress.FormattedAddress = address;
            }
        }
        /// <summary>
        /// Same rule as the source address: the text is kept only when a valid destination already
        /// exists.
        /// </summary>
        private void SToAddressChange(string address)
        {
            if (ActiveBooked.IsValidDstAddress())
            {
                ActiveBooked.DstAddress.FormattedAddress = address;
            }
        }

        /// <summary>
        /// The flag is raised before the base view opens.
        /// </summary>
        protected override void ShowViewSToAddress()
        {
            IsEditToAddress = true;
            base.ShowViewSToAddress();
        }

        /// <summary>
        /// Returns the first session price entry for this company whose vehicle list holds the
        /// type's VehicleId, or null when nothing matches.
        /// </summary>
        public Price GetPrice(VehicleTypeModel type, Company company)
        {
            if (type == null || company == null || company.CompanyKey <= 0 || type.IsVisiblePrice) return null;
            var price = SessionStore.Current.Prices.Find(entry => entry.CompanyId == company.CompanyKey && entry.ListVehicleTypes.Any(i => i == type.VehicleType.VehicleId));
            Logger.Debug("GetPrice ====", price);
            return price;
        }

        private void PinClickedStartMarker(object sender, PinClickedEventArgs args) => BookingProcessOldUi.PinClickedStartMarker(sender, args);
        protected override void TapMyLocationExecute() => BookingProcessOldUi.TapMyLocationExecute();
        /// <summary>
        /// Removes the handler that SetContent added, after the base replacement has run.
        /// </summary>
        public override void OnReplace(MainViewModel mainViewModel)
        {
            base.OnReplace(mainViewModel);
            MapManager.MapView.PinClicked -= PinClickedStartMarker;
        }

       
    }
}
