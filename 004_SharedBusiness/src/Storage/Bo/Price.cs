using System;
using System.Collections.Generic;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>
    /// A company's fare table for the vehicle types in ListVehicleTypes, with the round-trip
    /// discount: DownPercent2Ways % from BeginKm2Ways km on.
    /// </summary>
    public partial class Price : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public int CompanyId { get; set; }
        public List<int> ListVehicleTypes { get; set; } = new List<int>();
        public int DownPercent2Ways { get; set; }
        public float BeginKm2Ways { get; set; }
        public PriceJsonResult PriceJsonResult { get; set; }
    }

    /// <summary>
    /// Fare steps, distances in metres and money in VND: PriceOpen covers the first DistanceOpen,
    /// PriceLevel1 per km from DistanceLevel1From to DistanceLevel1To, PriceLevel2 per km beyond
    /// DistanceLevel2.
    /// </summary>
    public class PriceJsonResult
    {
        public int DistanceOpen { get; set; }
        public int PriceOpen { get; set; }
        public int DistanceLevel1From { get; set; }
        public int DistanceLevel1To { get; set; }
        public int PriceLevel1 { get; set; }
        public int DistanceLevel2 { get; set; }
        public int PriceLevel2 { get; set; }
    }
}
