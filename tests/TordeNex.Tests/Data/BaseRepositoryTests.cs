/*
 * Exercises BaseRepository on AddressHistoryRealm. The constructor empties that table, and xUnit
 * builds a new instance for every test, so each test starts from no rows. Ids are assigned from 1.
 * Changes must be visible through a separate RealmConnection, and a write that fails partway must
 * store nothing.
 */
using System;
using System.Linq;
using Shared.Data;
using Shared.Data.RealmEntity;
using Xunit;

namespace TordeNex.Tests.Data;

public class BaseRepositoryTests
{
    private static readonly BaseRepository Repo = BaseRepository.Instance;

    public BaseRepositoryTests() => Repo.DeleteAll<AddressHistoryRealm>();

    [Fact]
    public void AddUpdateDeleteKeepsRecordsAcrossConnections()
    {
        var before = DateTimeOffset.Now;
        var first = Repo.Add(new AddressHistoryRealm { AddressName = "Home" });
        Assert.True(Repo.AddRange(new[] { new AddressHistoryRealm { AddressName = "Work" }, new AddressHistoryRealm { AddressName = "Gym" } }));
        // After the table is emptied, ids start again at 1 and follow insertion order.
        Assert.Equal(new[] { 1, 2, 3 }, Repo.All<AddressHistoryRealm>().Select(a => a.Id).OrderBy(i => i));
        Assert.True(first.CreateDate >= before && first.UpdateDate >= before);

        // Id 2 already exists, so its fields are replaced and the row count stays 3.
        var changed = Repo.UpdateOrInsert(new AddressHistoryRealm { Id = 2, AddressName = "Office", UsedCount = 4 });
        Assert.Equal("Office", changed.AddressName);
        Assert.Equal(3, Repo.All<AddressHistoryRealm>().Count());

        Assert.True(Repo.Delete<AddressHistoryRealm>(3));
        // With id 3 deleted, the highest id left is 2, so the next Add gets 3 again.
        Assert.Equal(3, Repo.Add(new AddressHistoryRealm { AddressName = "Park" }).Id);
        Assert.True(Repo.Delete<AddressHistoryRealm>(a => a.AddressName == "Home"));
        // Id 2 is taken, so AddNotAutoIncrease returns null instead of storing a second row with
        // that id.
        Assert.Null(Repo.AddNotAutoIncrease(new AddressHistoryRealm { Id = 2 }));

        var reopened = new RealmConnection().Connection.All<AddressHistoryRealm>().OrderBy(a => a.Id).ToList();
        Assert.Equal(new[] { "Office", "Park" }, reopened.Select(a => a.AddressName));
        Assert.Equal(4, reopened[0].UsedCount);
    }

    [Fact]
    public void FailedWriteLeavesNothingStored()
    {
        var models = new[] { new AddressHistoryRealm { Id = 5 }, new AddressHistoryRealm { Id = 6 } };
        // The mapper throws on the second model. Update returns false, and the first model is not
        // stored either.
        var ok = Repo.Update(models, m => m.Id == 6 ? throw new InvalidOperationException("bad row") : new AddressHistoryRealm { Id = m.Id });

        Assert.False(ok);
        Assert.False(Repo.Any<AddressHistoryRealm>());
        Assert.Empty(new RealmConnection().Connection.All<AddressHistoryRealm>());
    }
}
