using System;
using Realms;
using Shared.Data.Interface;

namespace Shared.Business.Storage.Bo
{
    /// <summary>
    /// The customer on this phone. IsActive = the phone number was confirmed (signed in);
    /// DateOfBirth in seconds since 1970 (0 = not given); ReferUser/ReferCode = who referred them;
    /// Password = set when the code is confirmed (Validate).
    /// </summary>
    public partial class User : RealmObject, IRealmEntity
    {
        [PrimaryKey]
        public int Id { get; set; }
        public DateTimeOffset? CreateDate { get; set; }
        public DateTimeOffset? UpdateDate { get; set; }

        public string Phone { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public long DateOfBirth { get; set; }
        public string ReferUser { get; set; }
        public string ReferCode { get; set; }
        public bool IsActive { get; set; }
        public string Password { get; set; }

        /// <summary>Signed in: a confirmed phone number.</summary>
        public bool IsRegister()
        {
            return IsActive && !string.IsNullOrWhiteSpace(Phone);
        }
    }
}
