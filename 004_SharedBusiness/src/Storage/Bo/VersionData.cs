using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>The version of each synced table the app holds (0 = none: the next sync sends it in full).</summary>
    public partial class VersionData : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public int Company { get; set; }
        public int VehicleType { get; set; }
        public int Price { get; set; }
        public int FeedbackType { get; set; }
        public int Landmark { get; set; }
        public int Route { get; set; }
        public int RouteVehicle { get; set; }
        public int Setting { get; set; }
        public int HighLight { get; set; }
        public int RateNote { get; set; }
    }
}
