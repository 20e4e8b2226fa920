/*
 * Lets the customer place a favourite on a map and save it. UpdateParam must run before
 * OnCreateView: it stores the params, the map manager and the search entry, and sets the start
 * position that OnCreateView moves the camera to. Each time the camera stops, Locate records the
 * map's centre as MyLocation and fills GymAddress from a reverse-geocoding call, hiding the
 * confirm action until the reply arrives. A tapped search result only moves the camera, so its
 * address also arrives through Locate. Confirm sends MyLocation, GymAddress and the typed name as
 * an insert or an update, chosen by whether the params carry an item, and then runs Saved.
 */
using System;
using Shared.Business.Components;
using Shared.Business.Components.Home.Main.Maps;
using Shared.Business.Components.Search;
using Shared.Business.Config;
using Shared.Business.Models;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Utilities;
using Shared.Connect.Http;
using Shared.Core.Extender;
using Shared.Core.MVVM;
using Shared.Core.Widget;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace Shared.Business.PartnerComponents.CynoVan.HighlightLocation
{
    /// <summary>
    /// Adds (or edits) a favourite place: the point under the map's centre (its address from
    /// GetAddress), or a place found by the search box (which moves the map there); its name;
    /// Confirm saves it (UpsertCustAddress) and closes.
    /// </summary>
    public class AddFavouriteLocationModalViewModel : Base.BaseViewModel
    {
        private Position _myLocation;
        private string _headerTitle;
        private string _gymAddress;
        private bool _showActionConfirm;
        private bool _isVisibleSearchResult;
        private AutoCompleteViewModel _autoCompleteVm;
        private AddFavouriteLocationParams _param;
        private JEntry _searchEntry;

        public AddFavouriteLocationModalViewModel()
        {
            // Back does not close the modal itself; it runs the caller's Saved action, which
            // HighlightLocationPageViewModel sets to pop the modal. _param is set only in
            // UpdateParam, so that call must come first.
            BackCommand = new DelegateCommand(() => _param.Saved?.Invoke(), 500);
            TapMyLocationCommand = new DelegateCommand(() => MapManager.MoveCameraToMyLocation(SessionStore.CurrentLat, SessionStore.CurrentLng), 500);
            ConfirmAddressCommand = new DelegateCommand(Confirm, 500);
            ItemTapCommand = new DelegateCommand<object>(OnSearchResult, 500);
            FocusedCommand = new DelegateCommand(() =>
            {
                IsVisibleSearchResult = true;
                _searchEntry?.Focus();
            }, 500);
            // Toggles the provider: from Google Maps back to the configured type, and from any
            // other type to Google Maps. When the configured type is itself Google Maps, the
            // toggle stays on Google Maps.
            ChangeSearchTypeCommand = new DelegateCommand(() => SetSearchType(AutoCompleteVm.AutoCompleteParam.AutoSearchType.State == SearchAutoCompleteType.GoogleMaps
                ? ConfigParam.GetAutoSearchType().State : SearchAutoCompleteType.GoogleMaps), 500);
            // Clears the name by emptying the label. The next search result then fills it again,
            // because OnSearchResult writes the name only when it is blank.
            DeleteLocationNameViewModel = new ViewViewModel(() => LocationName.Text = string.Empty, 500);
            CenterImage = new ImageViewModel { Source = Images.IcMarkerStart, TintColor = Core.Resources.Colors.Primary };
            // SetSearchType builds AutoCompleteVm, which SearchTypeIcon and
            // ChangeSearchTypeCommand read, so this call must stay in the constructor.
            SetSearchType(ConfigParam.GetAutoSearchType().State);
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand TapMyLocationCommand { get; }
        public DelegateCommand ConfirmAddressCommand { get; }
        public DelegateCommand<object> ItemTapCommand { get; }
        public DelegateCommand FocusedCommand { get; }
        public DelegateCommand ChangeSearchTypeCommand { get; }
        public ViewViewModel DeleteLocationNameViewModel { get; }
        public LabelViewModel LocationName { get; } = new LabelViewModel();
        public ImageViewModel CenterImage { get; }
        public Color IconColor => Core.Resources.Colors.Primary;
        public string ConfirmTitle => Strings.BtnConfirm;
        public string AddressTypeIcon => "\uF005";
        public bool IsLocationNameEditable => true;
        public MapManager MapManager { get; private set; }

        /// <summary>The search box's provider: a magnifier for Google's, a map pin for the others.</summary>
        public string SearchTypeIcon => AutoCompleteVm.AutoCompleteParam.AutoSearchType.State == SearchAutoCompleteType.GoogleMaps ? "\uF002" : "\uF3C5";

        public Position MyLocation
        {
            get => _myLocation;
            set => SetProperty(ref _myLocation, value);
        }

        public string HeaderTitle
        {
            get => _headerTitle;
            set => SetProperty(ref _headerTitle, value);
        }

        /// <summary>The address of the point under the map's centre.</summary>
        public string GymAddress
        {
            get => _gymAddress;
            set => SetProperty(ref _gymAddress, value);
        }

        public bool ShowActionConfirm
        {
            get => _showActionConfirm;
            set => SetProperty(ref _showActionConfirm, value);
        }

        public bool IsVisibleSearchResult
        {
            get => _isVisibleSearchResult;
            set => SetProperty(ref _isVisibleSearchResult, value);
        }

        public AutoCompleteViewModel AutoCompleteVm
        {
            get => _autoCompleteVm;
            private set => SetProperty(ref _autoCompleteVm, value);
        }

        /// <summary>Opens at the place edited, else at the phone's location.</summary>
        public void UpdateParam(AddFavouriteLocationParams param, MapView map, JEntry searchEntry)
        {
            _param = param;
            _searchEntry = searchEntry;
            MapManager = map.MapManager;
            // A null Item means adding a place. Any Item means editing, and its name and
            // coordinates seed the label and the start position.
            HeaderTitle = param.Item == null ? Strings.AddFavoritePoint : Strings.EditFavoritePoint;
            LocationName.Text = param.Item?.AddressName;
            MyLocation = param.Item == null ? SessionStore.CurrentLocation : new Position(param.Item.Lat, param.Item.Lng);
            map.InitialPosition = MyLocation;
        }

        public override void OnCreateView()
        {
            // This handler is what keeps MyLocation and GymAddress in step with the map's centre;
            // no other code here sets GymAddress.
            MapManager.MapView.CameraIdled += (sender, e) => Locate(e.Position.Target);
            MapManager.MoveCameraToMyLocation(MyLocation.Latitude, MyLocation.Longitude);
        }

        /// <summary>Back closes the search results first.</summary>
        public bool BackButtonPressed()
        {
            // Returns true only when it hid the search results; false leaves the back press to the
            // caller.
            if (!IsVisibleSearchResult) return false;
            IsVisibleSearchResult = false;
            return true;
        }

        private void SetSearchType(SearchAutoCompleteType state)
        {
            // The configured search type is fetched and its State set to the chosen one. A new
            // AutoCompleteViewModel is built from it, with the booking's pickup as the current
            // address.
            var type = ConfigParam.GetAutoSearchType();
            type.State = state;
            AutoCompleteVm = new AutoCompleteViewModel(new AutoCompleteParam { AutoSearchType = type })
            {
                Param = new SearchAddressPageParams { CurrentAddress = SessionStore.ActiveBooked.SrcAddress }
            };
            // SearchTypeIcon is computed from AutoCompleteVm, so its change is raised by hand.
            RaisePropertyChanged(nameof(SearchTypeIcon));
        }

        /// <summary>A place found: the map moves there (its address comes with the camera's stop).</summary>
        private async void OnSearchResult(object tapped)
        {
            // Taps whose data is not a BaAddress are ignored.
            if (!((tapped as ItemTappedEventArgs)?.ItemData is BaAddress address)) return;
            // When IsOrigin holds, the place detail is fetched by KindName (else FormattedAddress)
            // with the current search type. A null reply keeps the tapped address.
            if (address.IsOrigin()) address = await AutoCompleteVm.ApiProcess.GetPlaceDetail(address.KindName ?? address.FormattedAddress, AutoCompleteVm.AutoCompleteParam.AutoSearchType) ?? address;
            IsVisibleSearchResult = false;
            // A name already typed is kept; only a blank name takes the place's name.
            if (string.IsNullOrWhiteSpace(LocationName.Text)) LocationName.Text = address.Name;
            // Only the camera moves here. MyLocation and GymAddress change when the camera stops
            // and Locate runs.
            MapManager.MoveCameraToMyLocation(address.Lat, address.Lng);
        }

        private async void Locate(Position position)
        {
            MyLocation = position;
            // The confirm action stays hidden while the lookup runs, so it cannot send an address
            // that belongs to the previous centre.
            ShowActionConfirm = false;
            var reply = await new GetAddressController().Post(new BaGeocodingRequest { Lat = position.Latitude.Float(), Lng = position.Longitude.Float() });
            // A null reply shows a fixed latitude-longitude text instead of an address.
            GymAddress = reply == null ? Strings.BookSearchLatLngPoint : UiUtils.GetAddress(reply);
            ShowActionConfirm = true;
        }

        private async void Confirm()
        {
            // With no item, the request is an Insert with Id 0, type Favourite and Sort 0.
            // Otherwise it is an Update that keeps the item's id, type and sort, so an edited home
            // or work place keeps its type.
            var item = _param.Item;
            await new UpsertCustAddressController()
                .OnSubscribe(new UpsertCustAddressCRequest
                {
                    ActionCommandType = item == null ? ActionCommandType.Insert : ActionCommandType.Update,
                    Id = item?.Id ?? 0,
                    Mobile = SessionStore.User.Phone,
                    Name = SessionStore.User.Name,
                    AddressType = item?.AddressType ?? AddressType.Favourite,
                    Sort = item?.Sort ?? 0,
                    AddressName = LocationName.Text,
                    Address = GymAddress,
                    Lat = MyLocation.Latitude.Float(),
                    Lng = MyLocation.Longitude.Float()
                })
                .OnComplete(reply => _param.Saved?.Invoke());
        }
    }

    /// <summary>The place edited (null: a new one), and what follows its saving (or leaving).</summary>
    public class AddFavouriteLocationParams
    {
        /// <summary>
        /// Null puts the modal in add mode; otherwise its header, name and start point come from
        /// this item.
        /// </summary>
        public CustAddressItem Item { get; set; }

        /// <summary>
        /// Run by Back and passed to the save call's OnComplete.
        /// </summary>
        public Action Saved { get; set; }
    }
}
