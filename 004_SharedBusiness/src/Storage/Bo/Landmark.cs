using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>A service area (a region of the app): the circle of Radius metres around Lat/Lng.</summary>
    public partial class Landmark : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public int LandmarkId { get; set; }
        public string Name { get; set; }
        public float Lat { get; set; }
        public float Lng { get; set; }
        public int Radius { get; set; }
    }
}
