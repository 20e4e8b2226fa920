using System;
using Newtonsoft.Json;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>
    /// A vehicle type from the start-up sync. IsActive, DefaultActive and Orders belong to one
    /// route's copy (see Clone): they come from the route's RouteVehicle row and are not stored.
    /// </summary>
    public partial class VehicleType : RealmObject, IRealmEntity, ICloneable
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public int VehicleId { get; set; }
        public string NameVi { get; set; }
        public string NameEn { get; set; }
        public int Seat { get; set; }
        public string ImageLink { get; set; }

        /// <summary>Selected on its route.</summary>
        [JsonIgnore]
        public bool IsActive { get; set; }

        /// <summary>Selected on its route when the route is first shown.</summary>
        [JsonIgnore]
        public bool DefaultActive { get; set; }

        /// <summary>Position on its route (ascending).</summary>
        [JsonIgnore]
        public int Orders { get; set; }

        /// <summary>A shallow copy, so one route's selection and order leave the shared entry alone.</summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
