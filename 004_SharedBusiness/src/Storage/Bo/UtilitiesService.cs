/*
 * A Realm row for one extra service chosen for a booking, looked up by its BookId.
 */
using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>An extra service (ServiceValue VND) chosen for booking BookId.</summary>
    public partial class UtilitiesService : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        /// <summary>
        /// Compared by exact string equality; GetByBookId returns nothing for a null or empty id.
        /// </summary>
        public string BookId { get; set; }
        public int ServiceId { get; set; }
        public string ServiceName { get; set; }
        public int ServiceValue { get; set; }
    }
}
