// Stand-in backend: a replacement for the company's server (which can't be had here), for running
// and testing the app here. What the server learns (accounts, one-time codes, SMS sent, trips, saved places),
// kept in memory and written to state.json in the state folder after each change, so it outlives
// a restart.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Shared.Connect.Http;
using Shared.Connect.Http.OrderTrip;
using Shared.Connect.Model;

namespace TordeNex.Server
{
    public sealed class Account
    {
        /// <summary>Title = Register's Mrs; Reference = this account's referral code, ReferredBy = the one given at sign-up.</summary>
        public string Phone, Name, Email, Address, Title, Uuid, CountryCode, Reference, ReferredBy, Device;
        /// <summary>Base64 image from Trusted2.</summary>
        public string Avatar;
        /// <summary>SHA-256 of the password set by Validate; null until the phone is validated.</summary>
        public string PasswordHash;
        public short Language;
        public long CreatedTime;
        public List<int> FavoriteCompanies = new List<int>(), BlockCompanies = new List<int>();
        /// <summary>History entries the app deleted (OnlineHistoryV3 DeleteIDs): not sent again.</summary>
        public List<string> HiddenBookCodes = new List<string>();
    }

    public sealed class PendingCode
    {
        public string Code;
        public long Expires;
    }

    public sealed class Trip
    {
        public string BookId, OrderCode, Mobile, Comment, SaleOffCode, DriverName, Plate;
        public int CompanyId, CarType, Price, DistanceMetres, DurationSeconds;
        public Address From, To;
        public bool IsOrderTrip;
        public NewOrderTrip OrderTrip;
        public OrderStatus Status;
        public long CreatedTime, UpdatedTime;
    }

    public sealed class ServerState
    {
        public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public Dictionary<string, PendingCode> Codes = new Dictionary<string, PendingCode>();
        public Dictionary<string, string> Sms = new Dictionary<string, string>();
        public Dictionary<string, Trip> Trips = new Dictionary<string, Trip>();
        /// <summary>Each customer's saved places (UpsertCustAddress), by phone.</summary>
        public Dictionary<string, List<CustAddressItem>> CustAddresses = new Dictionary<string, List<CustAddressItem>>();
        public int LastCustAddressId;
        public int LastOrderNumber;
        private string _file;

        public static ServerState Load(string dir)
        {
            Directory.CreateDirectory(dir);
            var file = Path.Combine(dir, "state.json");
            var state = (File.Exists(file) ? JsonConvert.DeserializeObject<ServerState>(File.ReadAllText(file)) : null) ?? new ServerState();
            state._file = file;
            return state;
        }

        /// <summary>Writes the whole state (to a temp file first, so a crash leaves the old one).</summary>
        public void Save()
        {
            var temp = _file + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(this, Formatting.Indented));
            File.Move(temp, _file, true);
        }
    }
}
