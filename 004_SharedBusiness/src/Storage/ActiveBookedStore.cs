using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Business.Models;
using Shared.Business.Storage.Bo;
using Shared.Business.Utilities;
using Shared.Business.Storage.Constant;
using Shared.Connect.Http.OrderTrip;
using Xamarin.Forms.GoogleMaps;

namespace Shared.Business.Storage
{
    /// <summary>
    /// The booking being made: its id (BookedHistory.BookId), where it stands, the service area and
    /// route it is made in, the pickup address and the extra services chosen.
    /// </summary>
    public class ActiveBookedStore
    {
        public string Id { get; set; }

        public BookedStep State { get; set; } = BookedStep.Initbook;

        /// <summary>The service area of the pickup (see UpdateActiveRegion); null when no region is known.</summary>
        public RegionArea ActiveRegion { get; set; }

        public Route Route { get; set; }

        /// <summary>The pickup address.</summary>
        public BaAddress SrcAddress { get; set; }

        /// <summary>The destination (null: none chosen).</summary>
        public BaAddress DstAddress { get; set; }

        /// <summary>The vehicle type chosen (null: none yet).</summary>
        public VehicleType VehicleType { get; set; }

        /// <summary>The company of the active region (null when unknown).</summary>
        public Company Company => ActiveRegion?.Company;

        /// <summary>The user moved the map by hand, so location fixes no longer move the pickup.</summary>
        public bool IsTouchMoveMap { get; set; }

        /// <summary>The trip's distance from pickup to destination, in metres (0: not known).</summary>
        public int DistanceAb { get; set; }

        /// <summary>The trip is longer than the route allows (from the last price check).</summary>
        public bool IsOverDistance { get; set; }

        /// <summary>The trip's price per vehicle type, from the last price check (null: none yet).</summary>
        public List<VehicleWithPriceV3> ChildPrices { get; set; }

        /// <summary>The promo code chosen, as the last price check judged it (null: none).</summary>
        public PromotionStore PromotionStore { get; set; }

        /// <summary>The note for the driver.</summary>
        public string Comment { get; set; }

        /// <summary>The car that took the booking (set by the car search; null: none yet).</summary>
        public object VehicleInfo { get; set; }

        public bool IsShareBooking { get; set; }

        public bool IsSchedule { get; set; }

        public bool IsBookFromHistory { get; set; }

        /// <summary>The next search leaves the favourite companies (JalbeTor's retry with other companies).</summary>
        public bool IsRetryOtherCompany { get; set; }

        /// <summary>The companies the customer asks first (null: none).</summary>
        public List<int> CompanyIdsFavorite { get; set; }

        /// <summary>The goods order sent with the booking (null: a ride).</summary>
        public OrderTrip OrderTrip { get; set; }

        public bool IsValidPromotion() => PromotionStore?.IsValid == true;

        public void ResetPromotion() => PromotionStore = null;

        public void ResetDstAddress()
        {
            DstAddress = null;
            DistanceAb = 0;
            ChildPrices = null;
        }

        /// <summary>The second destination: this app books one destination only, so there is none to forget.</summary>
        public void ResetDstAddress2()
        {
        }

        /// <summary>The vehicle types of the route.</summary>
        public List<VehicleType> GetVehiclesInRoute() => Route?.VehicleTypes;

        /// <summary>The service area and route of the point, then callback; the route's vehicle types (empty: none there).</summary>
        public List<VehicleType> UpdateFullByLocation(double lat, double lng, Action callback = null)
        {
            UpdateActiveRegion();
            callback?.Invoke();
            return Route?.VehicleTypes ?? new List<VehicleType>();
        }

        /// <summary>The vehicle types of the service area the point lies in (empty: none known yet).</summary>
        public List<VehicleType> CheckVehicleTypesInRegion(double lat, double lng) =>
            ActiveRegion != null && Contains(ActiveRegion.Landmark, new Position(lat, lng)) ? Route?.VehicleTypes ?? new List<VehicleType>() : new List<VehicleType>();

        public void UpdateRouteBySourceAdd(double lat, double lng, Action callback = null) => UpdateFullByLocation(lat, lng, callback);

        public bool IsValidSrcAddress() => IsValid(SrcAddress);

        public bool IsValidDstAddress() => IsValid(DstAddress);

        private static bool IsValid(BaAddress address) => address != null && (address.Lat != 0 || address.Lng != 0);

        public List<UtilitiesService> UtilitiesServices { get; set; } = new List<UtilitiesService>();

        /// <summary>Continues a stored booking: its id and step.</summary>
        public void Set(BookedHistory history)
        {
            if (history == null) return;
            Id = history.BookId;
            State = history.State;
        }

        /// <summary>
        /// Picks the service area of the pickup: the region whose landmark circle holds the pickup
        /// address (else the phone's location), else the first region. The route stays when it
        /// belongs to that region; otherwise the region's active route (else its first) is taken.
        /// </summary>
        public void UpdateActiveRegion()
        {
            var regions = SessionStore.Current?.Regions?.Values.Where(r => r != null).ToList();
            if (regions == null || regions.Count == 0)
            {
                ActiveRegion = null;
                return;
            }

            var point = PickupPoint();
            var region = point.HasValue ? regions.Find(r => Contains(r.Landmark, point.Value)) : null;
            ActiveRegion = region ?? regions[0];

            var routes = ActiveRegion.Routes ?? new List<Route>();
            if (Route != null && routes.Exists(r => r.RouteId == Route.RouteId)) return;
            Route = routes.Find(r => r.IsActive) ?? routes.FirstOrDefault();
        }

        /// <summary>The pickup address's point, else the phone's location; null when neither is known.</summary>
        private Position? PickupPoint()
        {
            if (SrcAddress != null && (SrcAddress.Lat != 0 || SrcAddress.Lng != 0))
            {
                return new Position(SrcAddress.Lat, SrcAddress.Lng);
            }

            var location = SessionStore.CurrentLocation;
            if (location.Latitude != 0 || location.Longitude != 0) return location;
            return null;
        }

        /// <summary>The point lies within Radius metres of the landmark's centre (great-circle distance).</summary>
        private static bool Contains(Landmark landmark, Position point)
        {
            if (landmark == null) return false;
            return MapUtils.Distance(landmark.Lat, landmark.Lng, point.Latitude, point.Longitude) <= landmark.Radius;
        }
    }
}
