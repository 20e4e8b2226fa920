using System.Collections.Generic;
using Shared.Connect.Constant;
using Shared.Connect.Http.Sync;
using Shared.Connect.Http.Sync.Model;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http.BaWay
{
    /// <summary>The start-up sync of the gateway (multi-company) build: the V6 sync for one app and company.</summary>
    public class SyncDataBaWayController : Core.HttpAction<SyncDataBaWayRequest, SyncDataBaWayResponse>
    {
    }

    /// <summary>The V6 request plus the app's package id and the company it runs for.</summary>
    public class SyncDataBaWayRequest : SyncDataV6Request
    {
        [PropertyIndex(Index = 11)]
        public string AppId { get; set; }
        [PropertyIndex(Index = 12)]
        public int CompanyId { get; set; }
    }

    /// <summary>The V6 reply, with the highlights in the gateway's own row type.</summary>
    public class SyncDataBaWayResponse
    {
        [PropertyIndex(Index = 0)]
        public CustSyncState CustSyncState { get; set; }
        [PropertyIndex(Index = 1)]
        public int CompanyVersion { get; set; }
        [PropertyIndex(Index = 2)]
        public List<CompanySync> Companies { get; set; }
        [PropertyIndex(Index = 3)]
        public int VehicleTypeVersion { get; set; }
        [PropertyIndex(Index = 4)]
        public List<VehicleTypeSync> VehicleTypes { get; set; }
        [PropertyIndex(Index = 5)]
        public int PriceVersion { get; set; }
        [PropertyIndex(Index = 6)]
        public List<PriceSync> Prices { get; set; }
        [PropertyIndex(Index = 7)]
        public int FeedbackTypeVersion { get; set; }
        [PropertyIndex(Index = 8)]
        public List<FeedbackTypeSync> FeedbackTypes { get; set; }
        [PropertyIndex(Index = 9)]
        public int LandmarkVersion { get; set; }
        [PropertyIndex(Index = 10)]
        public List<LandmarkSync> Landmarks { get; set; }
        [PropertyIndex(Index = 11)]
        public int RouteVersion { get; set; }
        [PropertyIndex(Index = 12)]
        public List<RouteSync> Routes { get; set; }
        [PropertyIndex(Index = 13)]
        public int RouteVehicleVersion { get; set; }
        [PropertyIndex(Index = 14)]
        public List<RouteVehicleSync> RouteVehicles { get; set; }
        [PropertyIndex(Index = 15)]
        public int ConfigVersion { get; set; }
        [PropertyIndex(Index = 16)]
        public List<ConfigSync> Configs { get; set; }
        [PropertyIndex(Index = 17)]
        public int HighLightVersion { get; set; }
        [PropertyIndex(Index = 18)]
        public List<HighlightAddressBaWay> HighLights { get; set; }
        [PropertyIndex(Index = 19)]
        public int RateNoteVersion { get; set; }
    }

    /// <summary>A highlighted place as the gateway sends it (same fields as HighlightAddressSyncV2).</summary>
    public class HighlightAddressBaWay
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
