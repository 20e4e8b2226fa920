using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>
    /// A service (taxi, motorbike, delivery …) of company CompanyId (= Company.CompanyKey) in
    /// landmark LandmarkId. VehicleTypes is filled when the regions are built and is not stored.
    /// </summary>
    public partial class Route : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public int RouteId { get; set; }
        public int LandmarkId { get; set; }
        public int CompanyId { get; set; }
        public string RouteNameVi { get; set; }
        public string RouteNameEn { get; set; }
        public int RouteOrder { get; set; }
        public bool IsActive { get; set; }
        public RouteOption RouteOption { get; set; } = new RouteOption();

        /// <summary>This route's own copies of its vehicle types, in order.</summary>
        [JsonIgnore]
        public List<VehicleType> VehicleTypes { get; set; } = new List<VehicleType>();
    }

    public class RouteOption
    {
        public RouteActionType RouteActionType { get; set; }
    }

    /// <summary>What a route books.</summary>
    public enum RouteActionType : byte
    {
        Taxi = 0,
        MotorBike = 1,
        Delivery = 2
    }
}
