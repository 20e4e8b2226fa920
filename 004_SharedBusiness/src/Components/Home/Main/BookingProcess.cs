using System;
using Shared.Business.Components.Home.Confirm;
using Shared.Business.Components.Home.Main.Maps;
using Shared.Business.Components.Search;
using Shared.Business.Models;
using Shared.Business.Models.Extender;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Utilities;
using Shared.Connect.Http;
using Shared.Connect.Model;
using Shared.Core.Extender;
using Xamarin.Forms.GoogleMaps;

namespace Shared.Business.Components.Home.Main
{
    /// <summary>The booking being made, as every step's process sees it.</summary>
    public abstract class BookingSuperProcess
    {
        public static ActiveBookedStore ActiveBooked => SessionStore.ActiveBooked;
    }

    /// <summary>
    /// The map and location side of the booking fragment: a location fix or a move of the map
    /// sets the pickup (its marker, service area and address), a route tab changes the route,
    /// and the confirmation step comes next.
    /// </summary>
    public class BookingProcess : BookingSuperProcess
    {
        public BookingProcess(BookingFragmentViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public BookingFragmentViewModel ViewModel { get; }

        protected MapManager MapManager => ViewModel.MapManager;

        /// <summary>The map stopped at a new centre: it becomes the pickup (its service area, route and, when it moved, its address).</summary>
        public virtual void OnRegionChangeCompleted(Position position, Action<bool> callback = null)
        {
            var src = ActiveBooked.SrcAddress;
            var moved = src == null || !MapUtils.IsBetweenLatlng(src.Lat, src.Lng, position.Latitude, position.Longitude);
            if (moved) ActiveBooked.SrcAddress = new BaAddress { Lat = position.Latitude.Float(), Lng = position.Longitude.Float() };
            var supported = ViewModel.BookingByRoute?.UpdateLandmarkRouteVehicle(position.Latitude, position.Longitude) ?? true;
            if (moved) UpdateSrcLocationAddress(position.Latitude, position.Longitude);
            callback?.Invoke(supported);
        }

        /// <summary>A location fix: the first one moves the map there (and so sets the pickup).</summary>
        public virtual void OnLocationChanged(Position position)
        {
            if (ViewModel.IsFirstAutoMoveLocation || ActiveBooked.IsTouchMoveMap) return;
            ViewModel.IsFirstAutoMoveLocation = true;
            MapManager.MoveCenterCamera(position);
        }

        /// <summary>The realtime positions of the cars near the pickup: this app shows none, so there is nothing to stop.</summary>
        public void StopNearCarRealtime()
        {
        }

        public void ShowLandmarkSupportView(double lat, double lng)
        {
            ViewModel.Property.IsSupport = true;
        }

        public void ShowLandmarkNotSupportView()
        {
            ViewModel.Property.IsSupport = false;
        }

        /// <summary>The goods order's confirmation: the confirmation step.</summary>
        public void ShowConfirmOrderFragment()
        {
            ShowConfirmFragment();
        }

        protected virtual void DrawStartCustomMarker(Position srcLatLng, bool isMoveCenterCamera = true)
        {
            if (isMoveCenterCamera) MapManager.MoveCenterCamera(srcLatLng);
        }

        public void PressRouteTab(Route route)
        {
            ActiveBooked.Route = route;
            ActiveBooked.VehicleType = null;
        }

        /// <summary>Sets the pickup to the point, with the address the backend gives for it (GetAddress).</summary>
        protected async void UpdateSrcLocationAddress(double lat, double lng)
        {
            var address = new BaAddress { Lat = lat.Float(), Lng = lng.Float() };
            var response = await new GetAddressController().Post(new BaGeocodingRequest { Lat = address.Lat, Lng = address.Lng });
            if (response != null) address.FormattedAddress = UiUtils.GetAddress(response);
            ActiveBooked.SrcAddress = address;
            ViewModel.UpdateAddressText();
        }

        /// <summary>The address search for the pickup: the address picked becomes the pickup (the map goes there), then onPicked.</summary>
        public void SearchFromAddress(Action<Address> onPicked)
        {
            SearchAddress(SourceSearch.From, ActiveBooked.SrcAddress, address =>
            {
                ActiveBooked.SrcAddress = new BaAddress(address);
                DrawStartCustomMarker(new Position(address.Lat, address.Lng));
                onPicked?.Invoke(address);
            });
        }

        /// <summary>The address search for the destination: the address picked becomes the destination, then onPicked.</summary>
        public void SearchToAddress(Action<Address> onPicked)
        {
            SearchAddress(SourceSearch.To, ActiveBooked.DstAddress, address =>
            {
                ActiveBooked.DstAddress = new BaAddress(address);
                onPicked?.Invoke(address);
            });
        }

        private static void SearchAddress(SourceSearch source, BaAddress current, Action<Address> onPicked)
        {
            PageMap.Navigation.PushAsync(new SearchAddressV2Page(new SearchAddressPageParams
            {
                Source = source,
                CurrentAddress = current,
                DefaultAddress = ActiveBooked.SrcAddress,
                Back = PageMap.Back,
                HandleAddress = (address, text) => onPicked(address)
            }));
        }

        public void ShowConfirmFragment()
        {
            ViewModel.BookingPageViewModel.NextFragment.ShowConfirmFragment(new ConfirmFragmentParam());
        }
    }
}
