/*
 * A Realm row for one highlighted destination, stored by HighLightAddressDao.Sync as part of a
 * whole table.
 */
using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>A highlighted place offered as a destination (SaleOff: the offer's label, if any).</summary>
    public partial class HighLightAddress : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        /// <summary>
        /// The server's id, copied from the sync row's Id; the key Id belongs to the local row,
        /// which each sync deletes and adds anew.
        /// </summary>
        public int HighLightId { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Description { get; set; }
        public string ImageLink { get; set; }
        public float Lat { get; set; }
        public float Lng { get; set; }
        public string SaleOff { get; set; }
    }
}
