using System.Collections.Generic;
using Shared.Connect.Constant;
using Shared.Connect.Http.Sync.Model;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http.Sync
{
    /// <summary>
    /// Start-up sync: the app sends the version it holds of each table and gets back every table
    /// the server has a newer version of (all of them with versions 0), plus the current version
    /// of each table.
    /// </summary>
    public class SyncDataV5Controller : Core.HttpAction<SyncDataV5Request, SyncDataV5Response>
    {
    }

    /// <summary>The newer start-up sync; same request and reply as V5.</summary>
    public class SyncDataV6Controller : Core.HttpAction<SyncDataV6Request, SyncDataV6Response>
    {
    }

    /// <summary>AppVersion = the build number; OsType = the phone's OS; each *Version = the one stored (0 = none).</summary>
    public class SyncDataV5Request
    {
        [PropertyIndex(Index = 0)]
        public int AppVersion { get; set; }
        [PropertyIndex(Index = 1)]
        public int OsType { get; set; }
        [PropertyIndex(Index = 2)]
        public int CompanyVersion { get; set; }
        [PropertyIndex(Index = 3)]
        public int VehicleTypeVersion { get; set; }
        [PropertyIndex(Index = 4)]
        public int PriceVersion { get; set; }
        [PropertyIndex(Index = 5)]
        public int FeedbackTypeVersion { get; set; }
        [PropertyIndex(Index = 6)]
        public int LandmarkVersion { get; set; }
        [PropertyIndex(Index = 7)]
        public int RouteVersion { get; set; }
        [PropertyIndex(Index = 8)]
        public int RouteVehicleVersion { get; set; }
        [PropertyIndex(Index = 9)]
        public int ConfigVersion { get; set; }
        [PropertyIndex(Index = 10)]
        public int HighLightVersion { get; set; }
    }

    public class SyncDataV6Request : SyncDataV5Request
    {
    }

    /// <summary>
    /// A table's list is empty (or null) when the app's version of it is current; the *Version
    /// fields always carry the server's current versions.
    /// </summary>
    public class SyncDataV5Response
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
        public List<HighlightAddressSyncV2> HighLights { get; set; }
        [PropertyIndex(Index = 19)]
        public int RateNoteVersion { get; set; }

        /// <summary>No rows for any of the six tables the regions are built from.</summary>
        public bool IsEmpty()
        {
            return IsEmptyCompanies() && IsEmptyVehicleTypes() && IsEmptyPrices() && IsEmptyLandmarks() &&
                   IsEmptyRoutes() && IsEmptyRouteVehicles();
        }

        public bool IsEmptyCompanies() => Companies == null || Companies.Count == 0;

        public bool IsEmptyVehicleTypes() => VehicleTypes == null || VehicleTypes.Count == 0;

        public bool IsEmptyPrices() => Prices == null || Prices.Count == 0;

        public bool IsEmptyFeedBackTypes() => FeedbackTypes == null || FeedbackTypes.Count == 0;

        public bool IsEmptyLandmarks() => Landmarks == null || Landmarks.Count == 0;

        public bool IsEmptyRoutes() => Routes == null || Routes.Count == 0;

        public bool IsEmptyRouteVehicles() => RouteVehicles == null || RouteVehicles.Count == 0;

        public bool IsEmptyConfigs() => Configs == null || Configs.Count == 0;

    }

    public class SyncDataV6Response : SyncDataV5Response
    {
    }
}
