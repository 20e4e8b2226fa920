using System.Collections.Generic;

namespace Shared.Connect.Http
{
    /// <summary>
    /// The customer's saved places (home, work and favourites), kept by phone number: reads them,
    /// or inserts, updates or deletes one (by Id); the reply is the whole list after the action.
    /// </summary>
    public class UpsertCustAddressController : Core.HttpJsonAction<UpsertCustAddressCRequest, UpsertCustAddressResponse>
    {
    }

    public enum ActionCommandType
    {
        Read,
        Insert,
        Update,
        Delete
    }

    public enum AddressType
    {
        Favourite = 1,
        Home,
        Work
    }

    public class UpsertCustAddressCRequest
    {
        public ActionCommandType ActionCommandType { get; set; }
        public string Mobile { get; set; }
        public string Name { get; set; }
        public int Id { get; set; }
        /// <summary>The place's order among the favourites (lowest first).</summary>
        public int Sort { get; set; }
        public string Address { get; set; }
        public float Lat { get; set; }
        public float Lng { get; set; }
        public string AddressName { get; set; }
        public AddressType AddressType { get; set; }
    }

    public class UpsertCustAddressResponse
    {
        public List<CustAddressItem> CustAddresses { get; set; } = new List<CustAddressItem>();
    }

    public class CustAddressItem
    {
        public int Id { get; set; }
        public AddressType AddressType { get; set; }
        public int Sort { get; set; }
        public string Address { get; set; }
        public float Lat { get; set; }
        public float Lng { get; set; }
        public string AddressName { get; set; }
    }
}
