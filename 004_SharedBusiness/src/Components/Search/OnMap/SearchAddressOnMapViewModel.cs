/*
 * Lets the user pick an address by moving a map under a fixed centre marker. UpdateParam must run
 * first: it sets the titles, marker and colors by search source or favourite kind, chooses the
 * start position and takes over the map's manager. OnCreateView then hooks the camera-idle event
 * and looks up the start address. Each later camera stop looks up the address under the new
 * centre, and the GymAddress setter hides the confirm action while the loading text is shown.
 * Confirming goes back and passes on an Address built from the centre position and the shown text.
 */
using System;
using System.Threading.Tasks;
using Shared.Business.Components.Home.Main.Maps;
using Shared.Business.Config;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Business.Utilities;
using Shared.Connect.Http;
using Shared.Connect.Model;
using Shared.Core.Constant;
using Shared.Core.Extender;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Shared.Core.Utilities;
using Xamarin.Forms.GoogleMaps;
using Colors = Shared.Core.Resources.Colors;
using Images = Shared.Core.Resources.Images;
using Strings = Shared.Business.Resources.Strings;

namespace Shared.Business.Components.Search.OnMap
{
    public partial class SearchAddressOnMapViewModel : Shared.Business.Base.BaseViewModel
    {
        private Position _myLocation;
        private string _headerTitle;
        private string _confirmTitle;
        private string _gymAddress;
        /// <summary>
        /// The map centre that the shown address belongs to: UpdateParam sets it, each camera stop
        /// replaces it, and TappedConfirmAddress reads it.
        /// </summary>
        private Position _gymPosition;
        private bool _showActionConfirm;
        private ImageViewModel _centerImage;

        public SearchAddressPageParams Param { private get; set; }

        public DelegateCommand BackCommand { get; set; }
        public DelegateCommand TapMyLocationCommand { get; set; }
        public DelegateCommand ConfirmAddressCommand { get; set; }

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

        public string ConfirmTitle
        {
            get => _confirmTitle;
            set => SetProperty(ref _confirmTitle, value);
        }

        public ImageViewModel CenterImage
        {
            get => _centerImage;
            set => SetProperty(ref _centerImage, value);
        }

        public Xamarin.Forms.Color IconColor
        {
            get => _iconColor;
            set => SetProperty(ref _iconColor, value);
        }

        public bool ShowActionConfirm
        {
            get => _showActionConfirm;
            set => SetProperty(ref _showActionConfirm, value);
        }

        public string GymAddress
        {
            get => _gymAddress;
            set
            {
                SetProperty(ref _gymAddress, value);
                // value must not be null, since Equals is called on it; any text other than the
                // loading string, including error and fallback texts, shows the confirm action.
                if (value.Equals(Strings.AddressLoadding))
                {
                    ShowActionConfirm = false;
                }
                else
                {
                    ShowActionConfirm = true;
                }
            }
        }


        public MapManager MapManager { get; set; }

        public SearchAddressOnMapViewModel()
        {
            TapMyLocationCommand = new DelegateCommand(TapMyLocationExecute, 500);
            BackCommand = new DelegateCommand(Back, 500);
            ConfirmAddressCommand = new DelegateCommand(TappedConfirmAddress, 500);
        }

        public override async void OnCreateView()
        {
            base.OnCreateView();
            // Removing the handler before adding it keeps a single subscription when the view is
            // created more than once.
            MapManager.MapView.CameraIdled -= MapViewOnCameraIdled;
            MapManager.MapView.CameraIdled += MapViewOnCameraIdled;
            await GetPositionOnTime();
        }

        private async Task GetPositionOnTime()
        {
            // Starts from the position chosen in UpdateParam, so that call must have happened
            // first.
            MapManager.MoveCameraToMyLocation(_gymPosition.Latitude, _gymPosition.Longitude);
            MyLocation = _gymPosition;
            var result = await GetAddressFromLocation(_gymPosition.Latitude, _gymPosition.Longitude);
            // A camera stop meanwhile looks up its own centre, whose result is the one shown.
            if (_gymPosition.Equals(MyLocation)) GymAddress = result;
        }

        private async void MapViewOnCameraIdled(object sender, CameraIdledEventArgs e)
        {
            // Set before the null check, so a stop without a position leaves the loading text
            // showing and the confirm action hidden.
            GymAddress = Strings.AddressLoadding;
            if (e?.Position == null) { return; }
            _gymPosition = e.Position.Target;
            var result = await GetAddressFromLocation(_gymPosition.Latitude, _gymPosition.Longitude);
            // The map moved again meanwhile: the newer lookup's result is the one shown.
            if (!_gymPosition.Equals(e.Position.Target)) return;
            // A blank lookup result falls back to the PinPoint text.
            GymAddress = string.IsNullOrWhiteSpace(result) ? Strings.PinPoint : result;
        }

        private void TapMyLocationExecute()
        {
            // Moves to the session's current coordinates; once the camera stops, the camera-idle
            // handler looks up the address there.
            MapManager.MoveCameraToMyLocation(SessionStore.CurrentLat, SessionStore.CurrentLng);
        }

        private void TappedConfirmAddress()
        {
            // Coordinates are narrowed to float for the Address, and the name is left empty.
            var address = new Address
            {
                FormattedAddress = GymAddress,
                Name = string.Empty,
                Lat = _gymPosition.Latitude.Float(),
                Lng = _gymPosition.Longitude.Float(),
            };
            // Navigates back before handing the address on through HandleAddress.
            Param.Back();
            Param.HandleAddress(address, "");
        }

        public async void UpdateParam(SearchAddressPageParams pageParams, MapView xMap)
        {
            Param = pageParams;
            // Cancel means a plain from/to search; any other value is a favourite search, where
            // Home gets its own title and every other kind gets the working title.
            if (Param.FavoriteSearch == FavoriteSearch.Cancel)
            {
                if (Param.Source == SourceSearch.From)
                {
                    HeaderTitle = Strings.BookAddressFrom;
                    ConfirmTitle = StringUpper.SearchAddressToConfirmFrom;
                    IconColor = Colors.Primary;
                    CenterImage = new ImageViewModel
                    {
                        Source = Images.IcMarkerStart,
                        TintColor = Constants.IsMarkerTintColor ? IconColor : Xamarin.Forms.Color.Transparent,
                    };
                }
                else
                {
                    HeaderTitle = Strings.BookAddressTo;
                    ConfirmTitle = StringUpper.SearchAddressToConfirmTo;
                    IconColor = Colors.Second;
                    CenterImage = new ImageViewModel
                    {
                        Source = Images.IcMarkerStart,
                        TintColor = Constants.IsMarkerTintColor ? IconColor : Xamarin.Forms.Color.Transparent,
                    };
                }
            }
            else
            {
                HeaderTitle = Param.FavoriteSearch == FavoriteSearch.Home ? Strings.SearchAddressHome : Strings.SearchAddressWorking;
                ConfirmTitle = StringUpper.BookConfirmScheduleButton;
                IconColor = Colors.Primary;
                CenterImage = new ImageViewModel
                {
                    Source = Images.IcMarkerEnd
                };
            }

            // The zoom level comes from the ZOOM_MAP config entry, which holds a separate value
            // for each platform.
            var zoom = ConfigParam.GetMapJsonObj<ZoomMap>("ZOOM_MAP", null);
            var zoomValue = Utils.iOS ? zoom.iOS : zoom.Android;
            
            // With no current address, or one that IsOrigin reports, the map starts at the
            // session's current location.
            if (Param.CurrentAddress == null || Param.CurrentAddress.IsOrigin())
            {
                _gymPosition = SessionStore.CurrentLocation;
            }
            else
            {
                _gymPosition = new Position(Param.CurrentAddress.Lat, Param.CurrentAddress.Lng);
            }

            // The map starts here and its manager is taken over, so OnCreateView must come after
            // this call.
            xMap.InitialPosition = _gymPosition;
            xMap.InitialZoom = zoomValue;
            MapManager = xMap.MapManager;
        }

        private void Back()
        {
            PageMap.Back();
        }

        private async Task<string> GetAddressFromLocation(double lat, double lng)
        {
            // Stays empty if neither callback runs; an error gives the BookSearchLatLngPoint text,
            // and a completed request gives the response's address.
            var result = string.Empty;
            await new GetAddressController()
                .OnSubscribe(new BaGeocodingRequest { Lat = lat.Float(), Lng = lng.Float() })
                .OnError((i, serialize) =>
                {
                    result = Strings.BookSearchLatLngPoint;
                })
                .OnComplete(response =>
                {
                    result = response.GetAddress();
                });
            return result;
        }

        private static void InsertFavorite(Address address, AddressHistory oldAddress)
        {
            if (oldAddress != null)
            {
                AddressHistoryDao.Delete(oldAddress.Id);
            }

            AddressHistoryDao.InsertAddress(address);
        }
    }
}
