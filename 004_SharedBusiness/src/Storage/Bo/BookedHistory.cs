using System;
using Shared.Business.Storage.Constant;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>
    /// A booking kept on the phone so an unfinished one can be restored at start (BookId = the
    /// booking's id, which its UtilitiesService rows carry; CaughtTime = when it was made).
    /// </summary>
    public partial class BookedHistory : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public string BookId { get; set; }
        public BookedStep State { get; set; }
        public bool IsSchedule { get; set; }
        public DateTimeOffset CaughtTime { get; set; }
    }
}
