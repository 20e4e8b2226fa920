using System.Collections.Generic;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http.Sync.Model
{
    // The rows of the start-up sync (SyncDataV5/V6), one class per table. Ids are the server's keys;
    // the app joins the tables by them (Route.LandmarkId -> Landmark, Route.CompanyId -> Company,
    // RouteVehicle.VehicleId -> VehicleType, Price.ListVehicleTypes -> VehicleType).

    /// <summary>A taxi/delivery company. CompanyType: 0 normal, 1 favourite; ParentId 0 = a parent company.</summary>
    public class CompanySync
    {
        [PropertyIndex(Index = 0)]
        public int CompanyKey { get; set; }
        [PropertyIndex(Index = 1)]
        public string Name { get; set; }
        [PropertyIndex(Index = 2)]
        public byte CompanyType { get; set; }
        [PropertyIndex(Index = 3)]
        public int ParentId { get; set; }
        /// <summary>The name the company is known by, shown in messages about it.</summary>
        [PropertyIndex(Index = 4)]
        public string Reputation { get; set; }
        [PropertyIndex(Index = 5)]
        public CompanyOptionSync CompanyOption { get; set; }
        /// <summary>Link to the company's logo.</summary>
        [PropertyIndex(Index = 6)]
        public string ImageLink { get; set; }
    }

    /// <summary>Companies with the same GroupName are shown as one.</summary>
    public class CompanyOptionSync
    {
        [PropertyIndex(Index = 0)]
        public string GroupName { get; set; }
    }

    /// <summary>A vehicle type (22 = 2 seats, 23 = 4 seats, 24 = 7 seats, 25 = motorbike).</summary>
    public class VehicleTypeSync
    {
        [PropertyIndex(Index = 0)]
        public int VehicleId { get; set; }
        [PropertyIndex(Index = 1)]
        public string NameVi { get; set; }
        [PropertyIndex(Index = 2)]
        public string NameEn { get; set; }
        [PropertyIndex(Index = 3)]
        public int Seat { get; set; }
        [PropertyIndex(Index = 4)]
        public string ImageLink { get; set; }
    }

    /// <summary>
    /// A company's fare table for the listed vehicle types: the fare steps, and the round-trip
    /// discount (DownPercent2Ways %) from BeginKm2Ways km on.
    /// </summary>
    public class PriceSync
    {
        [PropertyIndex(Index = 0)]
        public int Id { get; set; }
        [PropertyIndex(Index = 1)]
        public int CompanyId { get; set; }
        [PropertyIndex(Index = 2)]
        public List<int> ListVehicleTypes { get; set; }
        [PropertyIndex(Index = 3)]
        public int DownPercent2Ways { get; set; }
        [PropertyIndex(Index = 4)]
        public float BeginKm2Ways { get; set; }
        [PropertyIndex(Index = 5)]
        public PriceJsonResultSync PriceJsonResult { get; set; }
    }

    /// <summary>
    /// Fare steps, distances in metres and money in VND: PriceOpen covers the first DistanceOpen,
    /// PriceLevel1 per km from DistanceLevel1From to DistanceLevel1To, PriceLevel2 per km beyond
    /// DistanceLevel2.
    /// </summary>
    public class PriceJsonResultSync
    {
        [PropertyIndex(Index = 0)]
        public int DistanceOpen { get; set; }
        [PropertyIndex(Index = 1)]
        public int PriceOpen { get; set; }
        [PropertyIndex(Index = 2)]
        public int DistanceLevel1From { get; set; }
        [PropertyIndex(Index = 3)]
        public int DistanceLevel1To { get; set; }
        [PropertyIndex(Index = 4)]
        public int PriceLevel1 { get; set; }
        [PropertyIndex(Index = 5)]
        public int DistanceLevel2 { get; set; }
        [PropertyIndex(Index = 6)]
        public int PriceLevel2 { get; set; }
    }

    /// <summary>A kind of feedback a customer can give about a trip.</summary>
    public class FeedbackTypeSync
    {
        [PropertyIndex(Index = 0)]
        public int Id { get; set; }
        [PropertyIndex(Index = 1)]
        public string NameVi { get; set; }
        [PropertyIndex(Index = 2)]
        public string NameEn { get; set; }
    }

    /// <summary>A service area: the circle of Radius metres around Lat/Lng.</summary>
    public class LandmarkSync
    {
        [PropertyIndex(Index = 0)]
        public int LandmarkId { get; set; }
        [PropertyIndex(Index = 1)]
        public string Name { get; set; }
        [PropertyIndex(Index = 2)]
        public float Lat { get; set; }
        [PropertyIndex(Index = 3)]
        public float Lng { get; set; }
        [PropertyIndex(Index = 4)]
        public int Radius { get; set; }
    }

    /// <summary>A service (taxi, motorbike, delivery …) of one company inside one landmark.</summary>
    public class RouteSync
    {
        [PropertyIndex(Index = 0)]
        public int RouteId { get; set; }
        [PropertyIndex(Index = 1)]
        public int LandmarkId { get; set; }
        [PropertyIndex(Index = 2)]
        public int CompanyId { get; set; }
        [PropertyIndex(Index = 3)]
        public string RouteNameVi { get; set; }
        [PropertyIndex(Index = 4)]
        public string RouteNameEn { get; set; }
        [PropertyIndex(Index = 5)]
        public int RouteOrder { get; set; }
        [PropertyIndex(Index = 6)]
        public bool IsActive { get; set; }
        [PropertyIndex(Index = 7)]
        public RouteOptionSync RouteOption { get; set; }
    }

    /// <summary>RouteActionType: 0 taxi, 1 motorbike, 2 delivery.</summary>
    public class RouteOptionSync
    {
        [PropertyIndex(Index = 0)]
        public byte RouteActionType { get; set; }
    }

    /// <summary>A vehicle type offered on a route, in VehicleStt order, selected at first when IsVehicleActive.</summary>
    public class RouteVehicleSync
    {
        [PropertyIndex(Index = 0)]
        public int RouteId { get; set; }
        [PropertyIndex(Index = 1)]
        public int VehicleId { get; set; }
        [PropertyIndex(Index = 2)]
        public bool IsVehicleActive { get; set; }
        [PropertyIndex(Index = 3)]
        public int VehicleStt { get; set; }
    }

    /// <summary>One app setting (key and text value; some values are JSON).</summary>
    public class ConfigSync
    {
        [PropertyIndex(Index = 0)]
        public string Key { get; set; }
        [PropertyIndex(Index = 1)]
        public string Value { get; set; }
    }

    /// <summary>A highlighted place offered as a destination (SaleOff: the offer's label, if any).</summary>
    public class HighlightAddressSyncV2
    {
        [PropertyIndex(Index = 0)]
        public int Id { get; set; }
        [PropertyIndex(Index = 1)]
        public string Name { get; set; }
        [PropertyIndex(Index = 2)]
        public string Address { get; set; }
        [PropertyIndex(Index = 3)]
        public string Description { get; set; }
        [PropertyIndex(Index = 4)]
        public string ImageLink { get; set; }
        [PropertyIndex(Index = 5)]
        public float Lat { get; set; }
        [PropertyIndex(Index = 6)]
        public float Lng { get; set; }
        [PropertyIndex(Index = 7)]
        public string SaleOff { get; set; }
    }
}
