/*
 * Drives the map side of the older booking screen: it places a start pin at the pickup position
 * and treats a tap on that pin as a request to open the confirmation step. The first device
 * location fix, unless the user has moved the map, and the my-location action both go through
 * LoadSrcForLocationChange. That method draws the pin, refreshes landmark, route and vehicles on
 * the view model, and then resolves the address. Region-change completion is overridden to do
 * nothing, so panning the map does not reload the pickup here. The view model forwards pin clicks
 * and the my-location tap to this class.
 */
using Shared.Business.Utilities;
using Shared.Core.Log;
using Shared.Core.Utilities;
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Main;
using Shared.Business.Resources;
using Shared.Business.Models.Extender;
using Shared.Business.Storage;
using System;
using Rg.Plugins.Popup.Services;
using Shared.Business.Models;
using Shared.Core.JLocation;
using Shared.Core.Resources;
using Shared.Core.Widget;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Colors = Shared.Business.Resources.Colors;
using Strings = Shared.Business.Resources.Strings;
using FontFamily = Shared.Core.Resources.FontFamily;
using FontDimen = Shared.Core.Resources.FontDimen;
using Images = Shared.Core.Resources.Images;

namespace Shared.Business.Components.Branch.OldUI.Book
{
    public class BookingProcessOldUi : BookingProcess
    {
        private const string StartMarkerId = "StartMarkerId";
        // Static: the booking fragment (and this process) is made anew after the confirmation or the
        // search, and its pin must still replace the one on the map.
        private static Pin _startPin;
        /// <summary>
        /// Once set, it stays true for the life of this instance, so only the first location update
        /// is used.
        /// </summary>
        private bool _firstLocation;

        public BookingProcessOldUi(BookingFragmentViewModel viewModel) : base(viewModel)
        {
        }

        public override void OnRegionChangeCompleted(Position position, Action<bool> callback = null)
        {
           
        }

        public override void OnLocationChanged(Position position)
        {
            // A map the user has moved by touch also blocks the update.
            if (BookingSuperProcess.ActiveBooked.IsTouchMoveMap || _firstLocation) return;
            _firstLocation = true;
            LoadSrcForLocationChange(position);
            
        }
        /// <summary>
        /// Positions for which IsOrigin holds are ignored, with no camera move and no pin.
        /// </summary>
        protected override void DrawStartCustomMarker(Position srcLatLng, bool isMoveCenterCamera = true)
        {
            if (srcLatLng.IsOrigin()) return;
            if (isMoveCenterCamera)
            {
                Logger.Debug("drawStartCustomMarker isMoveCenterCamera = true");
                MapManager.MoveCenterCamera(srcLatLng);
            }
            DrawStartMarker(srcLatLng);
           
        }

        

        /// <summary>
        /// The earlier pin is removed before the new one is created, so the map keeps a single
        /// start pin.
        /// </summary>
        public void DrawStartMarker(Position position)
        {
            MapManager.RemoveMarker(_startPin);
            var tvContainer =new Label
            {
                Text = FontAwesome.LocationArrowOne,
                FontFamily = FontFamily.FontAwesome5ProLight,
                FontSize = FontDimen.ExtraLarge,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Colors.Primary
            };

            var tvAdd = new Label
            {
                Text = Strings.StrBookingCar,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                     FontSize = FontDimen.Medium,
                BackgroundColor = Colors.Primary
            };

            var iv = new Label
            {
                Text = "",
                FontFamily = FontFamily.FontAwesome5ProLight,
                FontSize = 20,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Colors.Primary
            };

            var iv1 = new Label
            {
                Text = "",
                FontFamily = FontFamily.FontAwesome5Solid,
                FontSize = 30,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Colors.Primary
            };

            var frame1 = new Frame { AnchorX = 0.5, HeightRequest = 100, WidthRequest = 100, AnchorY = 1, BackgroundColor = Color.Transparent, 
                Padding = 0,
                Margin = 0,
                Content = new JFrame {HorizontalOptions = LayoutOptions.FillAndExpand,
                    CornerRadius = 10,
                    HeightRequest =30,
                    Margin = 0,
                    Padding = 0,
                    BorderColor = Color.Transparent,
                    BorderWidth = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Colors.Primary,
                    Content = new StackLayout
                    {
                        HeightRequest = 30,
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0,
                        Children = {
                            iv,
                            tvAdd,
                            tvContainer
                        }}}};

            // Label carries the id that PinClickedStartMarker matches on. The anchor (0.5, 1) puts
            // the icon's bottom centre at the position.
            _startPin = new Pin
            {
                Icon = MapManager.CreateIcon(Images.IcMarkerStart),
                Type = PinType.Place,
                Tag = StartMarkerId,Label = StartMarkerId,
                Position = position,
                Anchor = new Point(0.5, 1),
                ZIndex = 0
            };
            MapManager.DrawMarker(_startPin);
        }


        /// <summary>
        /// Matching ignores case; a tap on any other pin, or a null pin, does nothing.
        /// </summary>
        public void PinClickedStartMarker(object sender, PinClickedEventArgs args)
        {
            if (args == null || args.Pin == null) return;
            if (StartMarkerId.Equals(args.Pin.Label, StringComparison.CurrentCultureIgnoreCase))
            {
                ShowConfirmFragment();
            }
        }
        
        /// <summary>
        /// Clears the touch-moved flag that OnLocationChanged checks. If GPS cannot be enabled, the
        /// location settings open and nothing else happens.
        /// </summary>
        public async void TapMyLocationExecute()
        {
            BookingSuperProcess.ActiveBooked.IsTouchMoveMap = false;
            if (!await FuseLocationService.Current.EnableGps())
            {
                FuseLocationService.Current.OpenLocationSettings();
                return;
            }
           
            await MapManager.BearCamera( BookingSuperProcess.ActiveBooked.SrcAddress.Lat, BookingSuperProcess.ActiveBooked.SrcAddress.Lng);
            // When IsBetweenLatlng holds for the pickup and the current coordinates, only the
            // camera moves and the pickup stays as it is; otherwise the pickup is reloaded from
            // the current location.
            if (MapUtils.IsBetweenLatlng(BookingSuperProcess.ActiveBooked.SrcAddress.Lat,
                BookingSuperProcess.ActiveBooked.SrcAddress.Lng, SessionStore.CurrentLat,
                SessionStore.CurrentLng))
            {
                await MapManager.MoveCameraAsync(new Position(SessionStore.CurrentLat, SessionStore.CurrentLng));
                return;
            }
            LoadSrcForLocationChange(SessionStore.CurrentLocation);
        }

        /// <summary>
        /// Order: pin and camera first, then the view model's landmark, route and vehicle update,
        /// then the address lookup for the same coordinates.
        /// </summary>
        private void LoadSrcForLocationChange(Position position)
        {

            DrawStartCustomMarker(position, true);
            ViewModel.UpdateLandmarkRouteVehicle(position.Latitude, position.Longitude);
            UpdateSrcLocationAddress(position.Latitude, position.Longitude);
        }
    }
}
