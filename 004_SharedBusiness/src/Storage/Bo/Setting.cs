using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>One app setting from the sync's config table (key and text value; some values are JSON).</summary>
    public partial class Setting : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public string Key { get; set; }
        public string Value { get; set; }
    }
}
