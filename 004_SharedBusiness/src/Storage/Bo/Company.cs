using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>
    /// A taxi/delivery company from the start-up sync. CompanyType is the customer's ranking
    /// (the favourites page rewrites it); ParentId 0 marks a parent company.
    /// </summary>
    public partial class Company : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public int CompanyKey { get; set; }
        public string Name { get; set; }
        public Shared.Business.Constant.CompanyType CompanyType { get; set; }
        public int ParentId { get; set; }
        /// <summary>The name the company is known by, shown in messages about it.</summary>
        public string Reputation { get; set; }
        public CompanyOption CompanyOption { get; set; }
        public string ImageLink { get; set; }

        /// <summary>The company's logo (a link), or null when it has none.</summary>
        public string GetIconSource()
        {
            return string.IsNullOrWhiteSpace(ImageLink) ? null : ImageLink;
        }
    }

    /// <summary>Companies with the same non-blank GroupName are shown as one.</summary>
    public class CompanyOption
    {
        public string GroupName { get; set; }
    }
}
