/*
 * Each Sync turns the server's rows for one table into new Realm objects and makes them the whole
 * stored table. Null rows are skipped, and nested options are copied into fresh objects, so
 * nothing from the sync model is stored directly. The mapping is lazy: DaoHelper.Replace first
 * deletes every stored row, then enumerates the projection and adds the results, and returns true
 * only when both steps succeed. A null argument reaches Replace as null, which it treats as empty,
 * so the table ends up empty. All returns detached copies ordered by the local Id.
 */
using System.Collections.Generic;
using System.Linq;
using Shared.Business.Storage.Bo;
using Shared.Connect.Http.Sync.Model;

namespace Shared.Business.Storage.Dao
{
    // The tables of the start-up sync. Sync(rows) makes the stored table exactly the rows the
    // server sent (the server sends a whole table whenever its version changed); All() gives
    // copies of the stored rows.

    public static class CompanyDao
    {
        /// <summary>
        /// CompanyType is cast from the server's number with no range check, so an unknown value is
        /// kept as an unnamed enum value; a missing CompanyOption stays null.
        /// </summary>
        public static bool Sync(IEnumerable<CompanySync> rows)
        {
            return DaoHelper.Replace(rows?.Where(r => r != null).Select(r => new Company
            {
                CompanyKey = r.CompanyKey,
                Name = r.Name,
                CompanyType = (Shared.Business.Constant.CompanyType) r.CompanyType,
                ParentId = r.ParentId,
                Reputation = r.Reputation,
                CompanyOption = r.CompanyOption == null ? null : new CompanyOption { GroupName = r.CompanyOption.GroupName },
                ImageLink = r.ImageLink
            }));
        }

        /// <summary>
        /// Edits to these copies are not stored until they are passed to Update.
        /// </summary>
        public static List<Company> All() => DaoHelper.All<Company>();

        /// <summary>Stores the changed company (e.g. its CompanyType) over the stored one with its Id.</summary>
        public static bool Update(Company company) => DaoHelper.Save(company);
    }

    public static class VehicleTypeDao
    {
        /// <summary>
        /// Only the stored fields are set; IsActive, DefaultActive and Orders keep their defaults,
        /// since they are per route and the JSON copy ignores them anyway.
        /// </summary>
        public static bool Sync(IEnumerable<VehicleTypeSync> rows)
        {
            return DaoHelper.Replace(rows?.Where(r => r != null).Select(r => new VehicleType
            {
                VehicleId = r.VehicleId,
                NameVi = r.NameVi,
                NameEn = r.NameEn,
                Seat = r.Seat,
                ImageLink = r.ImageLink
            }));
        }

        public static List<VehicleType> All() => DaoHelper.All<VehicleType>();
    }

    public static class PriceDao
    {
        public static List<Price> All() => DaoHelper.All<Price>();

        /// <summary>
        /// ListVehicleTypes becomes a new list (empty when the server sends none), and
        /// PriceJsonResult becomes a new object, or null when the server sends none.
        /// </summary>
        public static bool Sync(IEnumerable<PriceSync> rows)
        {
            return DaoHelper.Replace(rows?.Where(r => r != null).Select(r => new Price
            {
                CompanyId = r.CompanyId,
                ListVehicleTypes = r.ListVehicleTypes?.ToList() ?? new List<int>(),
                DownPercent2Ways = r.DownPercent2Ways,
                BeginKm2Ways = r.BeginKm2Ways,
                PriceJsonResult = r.PriceJsonResult == null
                    ? null
                    : new PriceJsonResult
                    {
                        DistanceOpen = r.PriceJsonResult.DistanceOpen,
                        PriceOpen = r.PriceJsonResult.PriceOpen,
                        DistanceLevel1From = r.PriceJsonResult.DistanceLevel1From,
                        DistanceLevel1To = r.PriceJsonResult.DistanceLevel1To,
                        PriceLevel1 = r.PriceJsonResult.PriceLevel1,
                        DistanceLevel2 = r.PriceJsonResult.DistanceLevel2,
                        PriceLevel2 = r.PriceJsonResult.PriceLevel2
                    }
            }));
        }
    }

    public static class FeedbackTypeDao
    {
        /// <summary>
        /// The server's Id goes to FeedbackTypeId because Id is the local primary key.
        /// </summary>
        public static bool Sync(IEnumerable<FeedbackTypeSync> rows)
        {
            return DaoHelper.Replace(rows?.Where(r => r != null).Select(r => new FeedbackType
            {
                FeedbackTypeId = r.Id,
                NameVi = r.NameVi,
                NameEn = r.NameEn
            }));
        }
    }

    public static class LandmarkDao
    {
        public static bool Sync(IEnumerable<LandmarkSync> rows)
        {
            return DaoHelper.Replace(rows?.Where(r => r != null).Select(r => new Landmark
            {
                LandmarkId = r.LandmarkId,
                Name = r.Name,
                Lat = r.Lat,
                Lng = r.Lng,
                Radius = r.Radius
            }));
        }

        public static List<Landmark> All() => DaoHelper.All<Landmark>();
    }

    public static class RouteDao
    {
        /// <summary>
        /// RouteOption is always created; when the server sends no option, RouteActionType becomes
        /// 0, which is Taxi. VehicleTypes is not filled here.
        /// </summary>
        public static bool Sync(IEnumerable<RouteSync> rows)
        {
            return DaoHelper.Replace(rows?.Where(r => r != null).Select(r => new Route
            {
                RouteId = r.RouteId,
                LandmarkId = r.LandmarkId,
                CompanyId = r.CompanyId,
                RouteNameVi = r.RouteNameVi,
                RouteNameEn = r.RouteNameEn,
                RouteOrder = r.RouteOrder,
                IsActive = r.IsActive,
                RouteOption = new RouteOption
                {
                    RouteActionType = (RouteActionType) (r.RouteOption?.RouteActionType ?? 0)
                }
            }));
        }

        public static List<Route> All() => DaoHelper.All<Route>();
    }

    public static class RouteVehicleDao
    {
        /// <summary>
        /// VehicleStt and IsVehicleActive are stored as sent, with no ordering or checks here.
        /// </summary>
        public static bool Sync(IEnumerable<RouteVehicleSync> rows)
        {
            return DaoHelper.Replace(rows?.Where(r => r != null).Select(r => new RouteVehicle
            {
                RouteId = r.RouteId,
                VehicleId = r.VehicleId,
                IsVehicleActive = r.IsVehicleActive,
                VehicleStt = r.VehicleStt
            }));
        }

        public static List<RouteVehicle> All() => DaoHelper.All<RouteVehicle>();
    }

    /// <summary>The config table of the sync.</summary>
    public static class SettingDao
    {
        /// <summary>
        /// Rows without a key are dropped as well, so every stored setting has one; repeated keys
        /// are all kept.
        /// </summary>
        public static bool Sync(IEnumerable<ConfigSync> rows)
        {
            return DaoHelper.Replace(rows?.Where(r => r != null && !string.IsNullOrEmpty(r.Key))
                .Select(r => new Setting { Key = r.Key, Value = r.Value }));
        }

        public static List<Setting> All() => DaoHelper.All<Setting>();
    }

    public static class HighLightAddressDao
    {
        /// <summary>
        /// The server's Id goes to HighLightId, as it does for FeedbackType.
        /// </summary>
        public static bool Sync(IEnumerable<HighlightAddressSyncV2> rows)
        {
            return DaoHelper.Replace(rows?.Where(r => r != null).Select(r => new HighLightAddress
            {
                HighLightId = r.Id,
                Name = r.Name,
                Address = r.Address,
                Description = r.Description,
                ImageLink = r.ImageLink,
                Lat = r.Lat,
                Lng = r.Lng,
                SaleOff = r.SaleOff
            }));
        }

        public static List<HighLightAddress> All() => DaoHelper.All<HighLightAddress>();

        /// <summary>
        /// Empties the table outside a sync; it stays empty until the next Sync replaces it.
        /// </summary>
        public static bool DeleteAll() => DaoHelper.DeleteAll<HighLightAddress>();
    }
}
