using System;
using Shared.Business.Storage.Constant;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>
    /// A host the app talks to instead of the default one, by Key: for CompanyMinor, the company
    /// domain (TCP and HTTP), its web domain, theme colours and app name.
    /// </summary>
    public partial class HostRealmEntity : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public HostRealmKey Key { get; set; }
        public int CompanyId { get; set; }
        public string TcpDomain { get; set; }
        public int TcpPort { get; set; }
        public string HttpDomain { get; set; }
        public string WebDomain { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondColor { get; set; }
        public string AppName { get; set; }
    }
}
