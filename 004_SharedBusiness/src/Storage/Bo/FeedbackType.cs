using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>A kind of feedback a customer can give about a trip.</summary>
    public partial class FeedbackType : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public int FeedbackTypeId { get; set; }
        public string NameVi { get; set; }
        public string NameEn { get; set; }
    }
}
