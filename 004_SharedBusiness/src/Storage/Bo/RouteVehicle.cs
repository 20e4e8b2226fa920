using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>A vehicle type offered on a route, in VehicleStt order, selected at first when IsVehicleActive.</summary>
    public partial class RouteVehicle : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public int RouteId { get; set; }
        public int VehicleId { get; set; }
        public bool IsVehicleActive { get; set; }
        public int VehicleStt { get; set; }
    }
}
