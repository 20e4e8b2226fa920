using System.Linq;
using System.Threading.Tasks;
using Shared.Business.Constant;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Connect.Constant;
using Shared.Connect.Http;
using Shared.Connect.Http.Core;
using Shared.Connect.Http.Sync;
using Shared.Data;
using TordeNex.Tests.Connect;
using Xunit;
using static TordeNex.Tests.Connect.Api;

namespace TordeNex.Tests.Business
{
    /// <summary>The load screen's start-up calls against the backend replacement, and the DAOs that keep what they bring.</summary>
    public class StartupSyncTests : IClassFixture<BackendFixture>
    {
        public StartupSyncTests(BackendFixture fx)
        {
        }

        [Fact]
        public async Task SyncV6_SendsTablesOnce_AndTheDaosKeepThem()
        {
            var first = await Ok(new SyncDataV6Controller(), new SyncDataV6Request { AppVersion = 1 });
            Assert.Equal(CustSyncState.Normal, first.CustSyncState);
            Assert.False(first.IsEmpty());
            Assert.False(first.IsEmptyConfigs() || first.IsEmptyFeedBackTypes() || first.IsEmptyHighLights());
            Assert.All(new[] { first.CompanyVersion, first.VehicleTypeVersion, first.PriceVersion, first.LandmarkVersion,
                first.RouteVersion, first.RouteVehicleVersion, first.ConfigVersion }, v => Assert.True(v > 0));
            // The joins the load screen builds its regions from hold.
            Assert.All(first.Routes, r => Assert.Contains(first.Landmarks, l => l.LandmarkId == r.LandmarkId));
            Assert.All(first.Routes, r => Assert.Contains(first.Companies, c => c.CompanyKey == r.CompanyId));
            Assert.All(first.RouteVehicles, rv => Assert.Contains(first.VehicleTypes, v => v.VehicleId == rv.VehicleId));
            Assert.Contains(first.Configs, c => c.Key == "ZOOM_MAP" && c.Value.Contains("Android"));
            Assert.Equal(1000, first.Prices.First(p => p.CompanyId == 1).PriceJsonResult.DistanceOpen);

            var second = await Ok(new SyncDataV6Controller(), new SyncDataV6Request
            {
                AppVersion = 1, CompanyVersion = first.CompanyVersion, VehicleTypeVersion = first.VehicleTypeVersion,
                PriceVersion = first.PriceVersion, FeedbackTypeVersion = first.FeedbackTypeVersion,
                LandmarkVersion = first.LandmarkVersion, RouteVersion = first.RouteVersion,
                RouteVehicleVersion = first.RouteVehicleVersion, ConfigVersion = first.ConfigVersion,
                HighLightVersion = first.HighLightVersion
            });
            Assert.True(second.IsEmpty());
            Assert.True(second.IsEmptyConfigs() && second.IsEmptyFeedBackTypes() && second.IsEmptyHighLights());
            Assert.NotNull(second.HighLights);
            Assert.Equal((first.CompanyVersion, first.HighLightVersion), (second.CompanyVersion, second.HighLightVersion));

            var tooOld = await Ok(new SyncDataV5Controller(), new SyncDataV5Request { AppVersion = 0 });
            Assert.Equal(CustSyncState.Update, tooOld.CustSyncState);

            // Stored, read back as copies, updated by Id, and kept across a reopened store.
            Assert.True(CompanyDao.Sync(first.Companies));
            Assert.True(CompanyDao.Sync(first.Companies));
            var companies = CompanyDao.All();
            Assert.Equal(first.Companies.Select(c => (c.CompanyKey, c.Name)), companies.Select(c => (c.CompanyKey, c.Name)));
            companies[0].CompanyType = CompanyType.Favorite;
            Assert.Equal(CompanyType.Normal, CompanyDao.All()[0].CompanyType);
            Assert.True(CompanyDao.Update(companies[0]));
            var reopened = new RealmConnection().Connection.All<Company>().OrderBy(c => c.Id).ToList();
            Assert.Equal(companies.Count, reopened.Count);
            Assert.Equal(CompanyType.Favorite, reopened[0].CompanyType);

            Assert.True(RouteDao.Sync(first.Routes) && VehicleTypeDao.Sync(first.VehicleTypes) && SettingDao.Sync(first.Configs));
            Assert.Contains(RouteDao.All(), r => r.RouteOption.RouteActionType == RouteActionType.MotorBike);
            var clone = (VehicleType)VehicleTypeDao.All()[0].Clone();
            clone.IsActive = true;
            Assert.False(VehicleTypeDao.All()[0].IsActive);

            Assert.True(VersionDataDao.DeleteAll());
            Assert.Null(VersionDataDao.GetLastOrDefault());
            var versions = new VersionData { Company = first.CompanyVersion };
            Assert.True(VersionDataDao.SyncUpdate(versions));
            versions.Route = first.RouteVersion;
            Assert.True(VersionDataDao.SyncUpdate(versions));
            var stored = VersionDataDao.GetLastOrDefault();
            Assert.Equal((first.CompanyVersion, first.RouteVersion), (stored.Company, stored.Route));
        }

        [Fact]
        public async Task GetAddress_GivesTheNearestKnownAddress_AndSyncErrorIsAcknowledged()
        {
            var benThanh = await new GetAddressController().Post(new BaGeocodingRequest { Lat = 10.7726f, Lng = 106.6981f });
            Assert.Equal(("Chợ Bến Thành", "Lê Lợi", "Quận 1"), (benThanh.Name, benThanh.Street, benThanh.District));
            var sea = await new GetAddressController().Post(new BaGeocodingRequest { Lat = 10.3f, Lng = 107.5f });
            Assert.NotNull(sea);
            Assert.True(string.IsNullOrEmpty(sea.Street) && string.IsNullOrEmpty(sea.Name));

            // The reply carries nothing, so the app's OnError (which ignores it) sees NullableResult.
            var (code, _) = await Err(new SyncErrorController().OnSubscribe(new SyncErrorRequest
            {
                PhoneNumber = "0900000001", Response = "null", SyncErrorType = SyncErrorType.NoData, Description = "test"
            }));
            Assert.Equal(ErrorCode.NullableResult, code);
        }
    }
}
