using System.Collections.Generic;
using System.Linq;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Constant;
using Shared.Connect.Model;
using Shared.Data;

namespace Shared.Business.Storage.Dao
{
    // The app's own tables (not synced). Reads give copies of the stored rows.

    /// <summary>One row: the versions of the synced tables the app holds.</summary>
    public static class VersionDataDao
    {
        public static VersionData GetLastOrDefault() => DaoHelper.Last<VersionData>();

        /// <summary>Stores the versions (over the stored row when it has that row's Id).</summary>
        public static bool SyncUpdate(VersionData versionData) => DaoHelper.Save(versionData);

        /// <summary>Forgets every version, so the next sync asks for every table.</summary>
        public static bool DeleteAll() => DaoHelper.DeleteAll<VersionData>();
    }

    public static class UserDao
    {
        public static User GetLastOrDefault() => DaoHelper.Last<User>();

        public static bool Save(User user) => DaoHelper.Save(user);

        public static bool DeleteAll() => DaoHelper.DeleteAll<User>();
    }

    public static class HostRealmDao
    {
        /// <summary>The stored hosts by key (the newest row of each key).</summary>
        public static Dictionary<HostRealmKey, HostRealmEntity> GetDictionary()
        {
            var map = new Dictionary<HostRealmKey, HostRealmEntity>();
            foreach (var entity in DaoHelper.All<HostRealmEntity>()) map[entity.Key] = entity;
            return map;
        }

        public static bool RemoveAll() => DaoHelper.DeleteAll<HostRealmEntity>();
    }

    public static class BookedHistoryDao
    {
        public static List<BookedHistory> All() => DaoHelper.All<BookedHistory>();

        public static bool DeleteAll() => DaoHelper.DeleteAll<BookedHistory>();
    }

    public static class UtilitiesServiceDao
    {
        /// <summary>The services chosen for the booking (an empty list when none).</summary>
        public static List<UtilitiesService> GetByBookId(string bookId)
        {
            if (string.IsNullOrEmpty(bookId)) return new List<UtilitiesService>();
            return DaoHelper.All<UtilitiesService>().Where(s => s.BookId == bookId).ToList();
        }
    }

    public static class OrderTripDao
    {
        public static bool Update(OrderTrip orderTrip) => DaoHelper.Save(orderTrip);
    }

    public static class ScheduleOrderDao
    {
        /// <summary>How many orders the customer has in the cart.</summary>
        public static int Count(string phone) => DaoHelper.All<ScheduleOrder>().Count(o => o.Phone == phone);
    }

    public static class AddressHistoryDao
    {
        /// <summary>The places picked, newest first.</summary>
        public static List<AddressHistory> GetAddressHistory() => DaoHelper.All<AddressHistory>().OrderByDescending(a => a.Id).ToList();

        public static bool DeleteAll() => DaoHelper.DeleteAll<AddressHistory>();

        public static bool Delete(int id) => BaseRepository.Instance.Delete<AddressHistory>(id);

        public static bool InsertAddress(Address address) => DaoHelper.Save(new AddressHistory
        {
            AddressName = address.Name,
            FormatAddress = address.FormattedAddress,
            AddressLatitude = address.Lat,
            AddressLongitude = address.Lng
        });
    }
}
