/*
 * Drives a modal where the user pans a map to pick an address, and the camera target becomes the
 * chosen point. UpdateParam must run first. It stores the page parameters, sets titles and marker
 * colors by direction, chooses the starting point and takes the MapManager from the view.
 * OnCreateView then hooks camera-idle events and looks up the starting point's address. Each
 * camera stop reverse-geocodes the new target through GetAddressController, and confirm passes the
 * shown text and coordinates back through Param.
 */
using System;
using System.Linq;
using Shared.Business.Base;
using Shared.Business.Config;
using Shared.Business.Components.Home.Main.Maps;
using Xamarin.Forms.GoogleMaps;
using Shared.Business.Models.Extender;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Utilities;
using Shared.Connect.Http;
using Shared.Core.Constant;
using Shared.Core.Dialog;
using Shared.Core.JLocation;
using Shared.Core.Log;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Shared.Core.Utilities;
using Shared.Data.RealmEntity;
using Xamarin.Forms;
using Shared.Core.Extender;
using BaseViewModel = Shared.Business.Base.BaseViewModel;
using Colors = Shared.Core.Resources.Colors;
using Images = Shared.Core.Resources.Images;
using Strings = Shared.Business.Resources.Strings;

namespace Shared.Business.Components.Search.OnMap {
    public partial class SearchAddressOnMapModalViewModel : BaseViewModel {
        #region parameter

        /// <summary>
        /// Param is assigned from outside and read only inside this class. UpdateParam sets it, and
        /// confirm calls Back and HandleAddress on it.
        /// </summary>
        public SearchAddressPageParams Param { private get; set; }

        #endregion

        #region injection

        public DelegateCommand TapMyLocationCommand { get; set; }

        public DelegateCommand ConfirmAddressCommand { get; set; }

        #endregion

        #region property
        
        private Position _myLocation;
        private string _headerTitle;
        private string _confirmTitle;
        private string _gymAddress;
        /// <summary>
        /// _gymPosition is the currently chosen point: first the start point from UpdateParam, then
        /// each camera target. Address lookups compare against it to drop stale replies, and
        /// confirm sends it.
        /// </summary>
        private Position _gymPosition;
        private bool _showActionConfirm;
        private ImageViewModel _centerImage;
        

        public Position MyLocation {
            get => _myLocation;
            set => SetProperty(ref _myLocation, value);
        }
        
        public string HeaderTitle {
            get => _headerTitle;
            set => SetProperty(ref _headerTitle, value);
        }

        public string ConfirmTitle {
            get => _confirmTitle;
            set => SetProperty(ref _confirmTitle, value);
        }

        public ImageViewModel CenterImage {
            get => _centerImage;
            set => SetProperty(ref _centerImage, value);
        }

        /// <summary>
        /// IconColor is Primary for a From search and Second otherwise. The center image is tinted
        /// with it only when Constants.IsMarkerTintColor is set.
        /// </summary>
        public Color IconColor {
            get => _iconColor;
            set => SetProperty(ref _iconColor, value);
        }

        public bool ShowActionConfirm {
            get => _showActionConfirm;
            set => SetProperty(ref _showActionConfirm, value);
        }
        
        public string GymAddress {
            get => _gymAddress;
            set => SetProperty(ref _gymAddress, value);
        }


        /// <summary>
        /// MapManager is taken from the MapView in UpdateParam. OnCreateView dereferences it, so
        /// UpdateParam must be called first.
        /// </summary>
        public MapManager MapManager { get; set; }

        #endregion

        #region override

        public SearchAddressOnMapModalViewModel() {
            TapMyLocationCommand = new DelegateCommand(TapMyLocationExecute);
            ConfirmAddressCommand = new DelegateCommand(TappedConfirmAddress);
        }


        public override void OnCreateView() {
            base.OnCreateView();
            // Removing the handler before adding it keeps a single handler even if OnCreateView
            // runs again, so one camera stop does not trigger two lookups.
            MapManager.MapView.CameraIdled -= MapViewOnCameraIdled;
            MapManager.MapView.CameraIdled += MapViewOnCameraIdled;
            GetPositionOnTime();
        }

        private void GetPositionOnTime() {
            // This shows the start point and resolves its address at once, without waiting for a
            // camera event.
            MapManager.MoveCameraToMyLocation(_gymPosition.Latitude, _gymPosition.Longitude);
            MyLocation = _gymPosition;
            GetAddressFromLocation(_gymPosition.Latitude, _gymPosition.Longitude);
        }

        private void MapViewOnCameraIdled(object sender, CameraIdledEventArgs e) {
            // The loading text is set first, so it also shows for an event without a position, and
            // that event then returns without a lookup.
            GymAddress = Strings.AddressLoadding;
            if (e?.Position == null) {
                return;
            }
            _gymPosition = e.Position.Target;
            GetAddressFromLocation(_gymPosition.Latitude, _gymPosition.Longitude);
        }

        private async void TapMyLocationExecute() {
            // If the stored location is known, the camera moves there. Otherwise
            // FuseLocationService is asked, and a valid answer is stored in SessionStore for later
            // taps.
            if (SessionStore.CurrentLocation.IsOrigin()) {
                var location = await FuseLocationService.GetLocationWaitingAsync();
                if (!location.IsOrigin()) {
                    SessionStore.CurrentLocation = new Position(location.Latitude, location.Longitude);
                    MapManager.MoveCameraToMyLocation(SessionStore.CurrentLat, SessionStore.CurrentLng);
                } else {
                    // current location is wrong, go to destination
                    MapManager.MoveCameraToMyLocation(_gymPosition.Latitude, _gymPosition.Longitude);
                    Toast.Show(Strings.AddressNotLocation);
                }
            } else {
                MapManager.MoveCameraToMyLocation(SessionStore.CurrentLat, SessionStore.CurrentLng);
            }
        }

        private void TappedConfirmAddress() {
            // GymAddress is sent as it stands, so it carries whatever text the last lookup set.
            // The coordinates are narrowed to float, and Name and the second HandleAddress
            // argument are empty strings.
            var address = new Connect.Model.Address {
                FormattedAddress = GymAddress,
                Name = string.Empty,
                Lat = _gymPosition.Latitude.Float(),
                Lng = _gymPosition.Longitude.Float()
            };

            Param.Back();
            Param.HandleAddress(address, "");
        }
        #endregion

        #region method

        public void UpdateParam(SearchAddressPageParams pageParams, MapView xMap) {
            Param = pageParams;
            // Direction and favorite type decide the titles. A plain search uses the From or To
            // booking texts, while a favorite search uses its type name and the schedule confirm
            // text. Both cases set the marker resources by direction.
            var isFrom = Param.Source == SourceSearch.From;
            if (Param.FavoriteSearch == FavoriteSearch.None) {
                if (isFrom) {
                    HeaderTitle = Strings.BookAddressFrom;
                    ConfirmTitle = Strings.SearchAddressToConfirmFrom;
                    SetFromResource();
                } else {
                    HeaderTitle = Strings.BookAddressTo;
                    ConfirmTitle = Strings.SearchAddressToConfirmTo;
                    SetEndResource();
                }
            } else {
                // This finds the first AddressTypeNameDic value whose FavoriteSearch matches. If
                // none matches, the home label is used.
                HeaderTitle = SearchUtils.AddressTypeNameDic.Select(pair => pair.Value)
                    .FirstOrDefault(pair => pair.FavoriteSearch == Param.FavoriteSearch)?.AddressTypeName ?? Strings.SearchAddressHome;
                ConfirmTitle = Strings.BookConfirmScheduleButton;
                if (isFrom) {
                    SetFromResource();
                } else {
                    SetEndResource();
                }
            }

            // The zoom comes from the ZOOM_MAP setting, which holds one value per platform.
            var mapJsonObj = ConfigParam.GetMapJsonObj<ZoomMap>("ZOOM_MAP");
            var zoom = Utils.iOS ? mapJsonObj.iOS : mapJsonObj.Android;
            // The start point is chosen in this order: a non-origin CurrentAddress, else the
            // stored session location if known, else a non-origin DefaultAddress, else
            // Constants.DefaultLocation. Example: with CurrentAddress null, the session location
            // at the origin and DefaultAddress set, the start point is the DefaultAddress point.
            if (Param.CurrentAddress == null || Param.CurrentAddress.IsOrigin()) {
                if (SessionStore.CurrentLocation.IsOrigin()) {
                    if (Param.DefaultAddress == null || Param.DefaultAddress.IsOrigin()) {
                        _gymPosition = Constants.DefaultLocation;
                    } else {
                        _gymPosition = new Position(Param.DefaultAddress.Lat, Param.DefaultAddress.Lng);
                    }
                } else {
                    _gymPosition = SessionStore.CurrentLocation;
                }
            } else {
                _gymPosition = new Position(Param.CurrentAddress.Lat, Param.CurrentAddress.Lng);
            }

            xMap.InitialPosition = _gymPosition;
            xMap.InitialZoom = zoom;
            MapManager = xMap.MapManager;
        }

        private void SetFromResource() {
            IconColor = Colors.Primary;
            CenterImage = new ImageViewModel { Source = Images.IcMarkerStart, TintColor = Constants.IsMarkerTintColor ? IconColor : Color.Transparent };
        }

        private void SetEndResource() {
            IconColor = Colors.Second;
            CenterImage = new ImageViewModel { Source = Images.IcMarkerEnd, TintColor = Constants.IsMarkerTintColor ? IconColor : Color.Transparent };
        }

        /// <summary>
        /// Confirm is hidden until this lookup ends. On error the lat/lng fallback text is shown; a
        /// blank result shows the pin-point text. Both paths re-enable confirm, unless the map has
        /// moved on since: then a newer lookup is pending and its result is the one shown.
        /// </summary>
        private async void GetAddressFromLocation(double lat, double lng) {
            ShowActionConfirm = false;
            // The request carries the coordinates as float. Both handlers compare _gymPosition
            // with the original double lat and lng captured by the closure, so a reply for an
            // older camera stop is ignored.
            await new GetAddressController()
                .OnSubscribe(new BaGeocodingRequest { Lat     = lat.Float(), Lng            = lng.Float() })
                .OnError((i, serialize) => {
                    if (!_gymPosition.Equals(new Position(lat, lng))) return;
                    GymAddress        = Strings.BookSearchLatLngPoint;
                    ShowActionConfirm = true;
                })
                .OnComplete(response => {
                    if (!_gymPosition.Equals(new Position(lat, lng))) return;
                    var address = UiUtils.GetAddress(response);
                    GymAddress        = string.IsNullOrWhiteSpace(address) ? Strings.PinPoint : address;
                    ShowActionConfirm = true;
                });
        }

        #endregion
    }
}
