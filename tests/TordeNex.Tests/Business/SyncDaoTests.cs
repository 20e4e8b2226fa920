/*
 * Checks what the sync DAOs leave in the Realm store. Syncing a company list replaces the table
 * rather than merging into it. Writing the same VersionData object twice keeps one row that holds
 * the latest values.
 */
using System.Collections.Generic;
using System.Linq;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Connect.Http.Sync.Model;
using Shared.Data;
using Xunit;

namespace TordeNex.Tests.Business
{
    /// <summary>What the load screen keeps of a sync: each table replaced by the rows that came, and the versions.</summary>
    [Collection("App")]
    public class SyncDaoTests
    {
        [Fact]
        public void SyncReplacesTheTableAndVersionsAreKept()
        {
            var rows = new List<CompanySync> { new CompanySync { CompanyKey = 1, Name = "Taxi A" }, new CompanySync { CompanyKey = 2, Name = "Taxi B" } };
            Assert.True(CompanyDao.Sync(rows));
            // The second sync sends only Taxi A. Afterward both CompanyDao.All and a raw Realm
            // query see one company, so rows missing from the new set are dropped.
            Assert.True(CompanyDao.Sync(rows.Take(1)));
            Assert.Equal(new[] { (1, "Taxi A") }, CompanyDao.All().Select(c => (c.CompanyKey, c.Name)));
            Assert.Single(new RealmConnection().Connection.All<Company>());

            // Emptying the table first lets the Single check below depend only on the two writes
            // in this test.
            Assert.True(VersionDataDao.DeleteAll());
            var versions = new VersionData { Company = 3 };
            Assert.True(VersionDataDao.SyncUpdate(versions));
            versions.Route = 4;
            // The same object is written again after Route changes. The stored row ends with
            // Company 3 and Route 4 and stays the only VersionData, so SyncUpdate rewrites one
            // record instead of appending.
            Assert.True(VersionDataDao.SyncUpdate(versions));
            var stored = VersionDataDao.GetLastOrDefault();
            Assert.Equal((3, 4), (stored.Company, stored.Route));
            Assert.Single(new RealmConnection().Connection.All<VersionData>());
        }
    }
}
