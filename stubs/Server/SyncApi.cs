// Stand-in backend: a replacement for the company's server (which can't be had here), for running
// and testing the app here. The start-up calls of the app (binary, [PropertyIndex]):
//   SyncDataV6 / SyncDataV5  the same reply. Each table has a version (data/server.json
//              "SyncVersions"); a table's rows are sent only when its version is newer than the one
//              the app sent (0 = none), as an empty list otherwise; the current versions are always
//              sent. CustSyncState: Update when AppVersion < "MinAppVersion", else Updating when
//              "Maintenance" is true (both without rows), else Normal.
//              Tables: companies.json, vehicletypes.json, prices.json (one fare row per company and
//              vehicle type, distances sent in metres), feedbacktypes.json, landmarks.json,
//              routes.json, routevehicles.json, configs.json (in a value, "{self}": this server's address,
//              "{tcpport}": its TCP dispatch port), highlights.json.
//   SyncError  the app's report of a failed sync: printed; the reply is empty.
//   GetAddress the parts of the nearest address of data/addresses.json within 5 km of the point;
//              farther (or no point): every part empty.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Shared.Connect.Constant;
using Shared.Connect.Http;
using Shared.Connect.Http.Sync;
using Shared.Connect.Http.Sync.Model;

namespace TordeNex.Server
{
    /// <summary>server.json: who may sync, and the version of each synced table.</summary>
    public sealed class SyncSettings
    {
        public int MinAppVersion;
        public bool Maintenance;
        /// <summary>An older backend: SyncDataV6 is not served (404), only SyncDataV5.</summary>
        public bool NoSyncDataV6;
        /// <summary>The TCP dispatch port (0: a free one; Start's tcpPort overrides it).</summary>
        public int TcpPort;
        public SyncVersions SyncVersions = new SyncVersions();
    }

    public sealed class SyncVersions
    {
        public int Company, VehicleType, Price, FeedbackType, Landmark, Route, RouteVehicle, Config, HighLight, RateNote;
    }

    /// <summary>companies.json as the sync reads it (the fields beyond CompanyData's are optional).</summary>
    public sealed class SyncCompanyData
    {
        public int Id, ParentId;
        public byte CompanyType;
        public string Name, GroupName, Reputation, ImageLink;
    }

    /// <summary>prices.json as the sync reads it: PriceData's fields plus the round-trip discount.</summary>
    public sealed class SyncPriceData
    {
        public int CompanyId, CarType, PriceOpen, PriceLevel1, PriceLevel2, DownPercent2Ways;
        public double DistanceOpen, Level1From, Level1To;
        public float BeginKm2Ways;
    }

    /// <summary>addresses.json: a named place and its address parts.</summary>
    public sealed class AddressData
    {
        public string Name, HouseNumber, Street, Ward, District, City;
        public double Lat, Lng;
    }

    /// <summary>The sync's tables, read once from data/ and kept in their wire form.</summary>
    public sealed class SyncTables
    {
        public SyncSettings Settings;
        public List<CompanySync> Companies;
        public List<VehicleTypeSync> VehicleTypes;
        public List<PriceSync> Prices;
        public List<FeedbackTypeSync> FeedbackTypes;
        public List<LandmarkSync> Landmarks;
        public List<RouteSync> Routes;
        public List<RouteVehicleSync> RouteVehicles;
        public List<ConfigSync> Configs;
        public List<HighlightAddressSyncV2> HighLights;
        public List<AddressData> Addresses;

        public static SyncTables Load(string dir, ServerData data)
        {
            T Read<T>(string file) => JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(dir, file)));
            static int Metres(double km) => (int)Math.Round(km * 1000);
            return new SyncTables
            {
                Settings = Read<SyncSettings>("server.json"),
                Companies = Read<List<SyncCompanyData>>("companies.json").Select(c => new CompanySync
                {
                    CompanyKey = c.Id, Name = c.Name, CompanyType = c.CompanyType, ParentId = c.ParentId,
                    Reputation = c.Reputation ?? c.Name, ImageLink = c.ImageLink,
                    CompanyOption = new CompanyOptionSync { GroupName = c.GroupName },
                }).ToList(),
                VehicleTypes = data.VehicleTypes.Select(v => new VehicleTypeSync
                {
                    VehicleId = v.CarType, NameVi = v.NameVi, NameEn = v.NameEn, Seat = v.Seats,
                }).ToList(),
                Prices = Read<List<SyncPriceData>>("prices.json").Select((p, i) => new PriceSync
                {
                    Id = i + 1, CompanyId = p.CompanyId, ListVehicleTypes = new List<int> { p.CarType },
                    DownPercent2Ways = p.DownPercent2Ways, BeginKm2Ways = p.BeginKm2Ways,
                    PriceJsonResult = new PriceJsonResultSync
                    {
                        DistanceOpen = Metres(p.DistanceOpen), PriceOpen = p.PriceOpen,
                        DistanceLevel1From = Metres(p.Level1From), DistanceLevel1To = Metres(p.Level1To), PriceLevel1 = p.PriceLevel1,
                        DistanceLevel2 = Metres(p.Level1To), PriceLevel2 = p.PriceLevel2,
                    },
                }).ToList(),
                FeedbackTypes = Read<List<FeedbackTypeSync>>("feedbacktypes.json"),
                Landmarks = Read<List<LandmarkSync>>("landmarks.json"),
                Routes = Read<List<RouteSync>>("routes.json"),
                RouteVehicles = Read<List<RouteVehicleSync>>("routevehicles.json"),
                Configs = Read<List<ConfigSync>>("configs.json"),
                HighLights = Read<List<HighlightAddressSyncV2>>("highlights.json"),
                Addresses = Read<List<AddressData>>("addresses.json"),
            };
        }
    }

    public sealed partial class BackendServer
    {
        private const double AddressRangeMetres = 5000;

        private SyncTables _sync;

        private void RegisterSyncApis()
        {
            _sync = SyncTables.Load(_dataDir, _data);
            if (!_sync.Settings.NoSyncDataV6)
                Binary<SyncDataV6Request, SyncDataV6Response>("SyncDataV6", (r, log) => SyncData(new SyncDataV6Response(), r, log));
            Binary<SyncDataV5Request, SyncDataV5Response>("SyncDataV5", (r, log) => SyncData(new SyncDataV5Response(), r, log));
            Binary<SyncErrorRequest, SyncErrorResponse>("SyncError", SyncError);
            Binary<BaGeocodingRequest, BaAddressSerialize>("GetAddress", GetAddress);
        }

        private T SyncData<T>(T reply, SyncDataV5Request r, CallLog log) where T : SyncDataV5Response
        {
            log.Who = $"app {r.AppVersion}";
            var v = _sync.Settings.SyncVersions;
            (reply.CompanyVersion, reply.VehicleTypeVersion, reply.PriceVersion, reply.FeedbackTypeVersion) =
                (v.Company, v.VehicleType, v.Price, v.FeedbackType);
            (reply.LandmarkVersion, reply.RouteVersion, reply.RouteVehicleVersion, reply.ConfigVersion) =
                (v.Landmark, v.Route, v.RouteVehicle, v.Config);
            (reply.HighLightVersion, reply.RateNoteVersion) = (v.HighLight, v.RateNote);
            if (r.AppVersion < _sync.Settings.MinAppVersion)
            {
                reply.CustSyncState = CustSyncState.Update;
                log.Note = $"update needed (minimum {_sync.Settings.MinAppVersion})";
                return reply;
            }
            if (_sync.Settings.Maintenance)
            {
                reply.CustSyncState = CustSyncState.Updating;
                log.Note = "maintenance";
                return reply;
            }

            var sent = new List<string>();
            List<TRow> Newer<TRow>(string name, int version, int held, List<TRow> rows)
            {
                if (version <= held) return new List<TRow>();
                sent.Add(name);
                return rows;
            }
            reply.CustSyncState = CustSyncState.Normal;
            reply.Companies = Newer("companies", v.Company, r.CompanyVersion, _sync.Companies);
            reply.VehicleTypes = Newer("vehicle types", v.VehicleType, r.VehicleTypeVersion, _sync.VehicleTypes);
            reply.Prices = Newer("prices", v.Price, r.PriceVersion, _sync.Prices);
            reply.FeedbackTypes = Newer("feedback types", v.FeedbackType, r.FeedbackTypeVersion, _sync.FeedbackTypes);
            reply.Landmarks = Newer("landmarks", v.Landmark, r.LandmarkVersion, _sync.Landmarks);
            reply.Routes = Newer("routes", v.Route, r.RouteVersion, _sync.Routes);
            reply.RouteVehicles = Newer("route vehicles", v.RouteVehicle, r.RouteVehicleVersion, _sync.RouteVehicles);
            // "{self}" in a value is this server's address (the search services it stands in for),
            // "{tcpport}" its TCP dispatch port.
            reply.Configs = Newer("configs", v.Config, r.ConfigVersion, _sync.Configs)
                .Select(c => new ConfigSync { Key = c.Key, Value = c.Value?.Replace("{self}", BaseUrl).Replace("{tcpport}", TcpPort.ToString()) })
                .ToList();
            reply.HighLights = Newer("highlights", v.HighLight, r.HighLightVersion, _sync.HighLights);
            log.Note = sent.Count == 0 ? "up to date" : "sent " + string.Join(", ", sent);
            return reply;
        }

        private SyncErrorResponse SyncError(SyncErrorRequest r, CallLog log)
        {
            log.Who = string.IsNullOrWhiteSpace(r.PhoneNumber) ? null : r.PhoneNumber;
            log.Note = $"reported {r.SyncErrorType}";
            Console.WriteLine($"Sync error from {r.PhoneNumber ?? "(no phone)"}: {r.SyncErrorType}"
                              + $"{(string.IsNullOrWhiteSpace(r.Description) ? "" : " - " + r.Description)}; reply: {r.Response ?? "null"}");
            return new SyncErrorResponse();
        }

        private BaAddressSerialize GetAddress(BaGeocodingRequest r, CallLog log)
        {
            log.Who = FormattableString.Invariant($"{r.Lat:0.#####},{r.Lng:0.#####}");
            var nearest = r.Lat == 0 && r.Lng == 0
                ? null
                : _sync.Addresses.Select(a => (a, m: Geo.Metres(r.Lat, r.Lng, a.Lat, a.Lng)))
                    .Where(x => x.m <= AddressRangeMetres).OrderBy(x => x.m).Select(x => x.a).FirstOrDefault();
            if (nearest == null)
            {
                log.Note = "no address near";
                return new BaAddressSerialize();
            }
            log.Note = string.Join(", ", new[] { nearest.Name, nearest.Street, nearest.District }.Where(s => !string.IsNullOrEmpty(s)));
            return new BaAddressSerialize
            {
                Name = nearest.Name, HouseNumber = nearest.HouseNumber, Street = nearest.Street,
                Ward = nearest.Ward, District = nearest.District, City = nearest.City,
            };
        }
    }
}
