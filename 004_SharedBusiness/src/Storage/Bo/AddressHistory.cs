/*
 * A Realm row for one place the customer picked; AddressHistoryDao stores each one with a new Id
 * and lists copies with the highest Id first.
 */
using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>A place the customer picked (AddressType 1: a favourite).</summary>
    public partial class AddressHistory : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public string AddressName { get; set; }
        public string FormatAddress { get; set; }
        public float AddressLatitude { get; set; }
        public float AddressLongitude { get; set; }
        /// <summary>
        /// InsertAddress leaves this unset, so the rows it stores hold 0.
        /// </summary>
        public int AddressType { get; set; }
    }
}
