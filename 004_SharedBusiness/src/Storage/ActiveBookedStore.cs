using System;
using System.Collections.Generic;
using System.Linq;
using Shared.Business.Models;
using Shared.Business.Storage.Bo;
using Shared.Business.Utilities;
using Shared.Business.Storage.Constant;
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
