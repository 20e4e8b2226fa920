using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Realms;
using Shared.Data;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Dao
{
    /// <summary>
    /// What the DAOs share, over BaseRepository. Reads hand out copies, not the stored objects, so
    /// the session may change what it read (selections, per-route lists) without touching the store;
    /// writes store copies too, so a caller's object never becomes the stored one.
    /// </summary>
    internal static class DaoHelper
    {
        private static BaseRepository Repository => BaseRepository.Instance;

        /// <summary>Every stored row, in Id order.</summary>
        public static List<T> All<T>() where T : RealmObject, IRealmEntity
        {
            var rows = Repository.All<T>();
            return rows == null ? new List<T>() : rows.ToList().OrderBy(r => r.Id).Select(Copy).ToList();
        }

        /// <summary>The row with the highest Id, or null.</summary>
        public static T Last<T>() where T : RealmObject, IRealmEntity
        {
            var rows = Repository.All<T>();
            var last = rows?.ToList().OrderBy(r => r.Id).LastOrDefault();
            return last == null ? null : Copy(last);
        }

        /// <summary>The table becomes exactly these rows (new Ids from 1).</summary>
        public static bool Replace<T>(IEnumerable<T> rows) where T : RealmObject, IRealmEntity
        {
            return Repository.DeleteAll<T>() && Repository.AddRange((rows ?? Enumerable.Empty<T>()).ToList());
        }

        /// <summary>Stores the row (a new one when Id is 0, else over the stored row with its Id) and gives it its Id.</summary>
        public static bool Save<T>(T row) where T : RealmObject, IRealmEntity
        {
            if (row == null) return false;
            var stored = Repository.UpdateOrInsert(Copy(row));
            if (stored == null) return false;
            row.Id = stored.Id;
            row.CreateDate = stored.CreateDate;
            row.UpdateDate = stored.UpdateDate;
            return true;
        }

        public static bool DeleteAll<T>() where T : RealmObject, IRealmEntity
        {
            return Repository.DeleteAll<T>();
        }

        /// <summary>A detached copy of the stored fields (properties marked [JsonIgnore] keep their defaults).</summary>
        public static T Copy<T>(T row) where T : class
        {
            return row == null ? null : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(row));
        }
    }
}
