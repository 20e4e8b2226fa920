using System.Collections.Generic;
using Shared.Business.Config;
using Shared.Business.Languages;
using Shared.Business.Models;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Connect;
using Xamarin.Forms.GoogleMaps;

namespace Shared.Business.Storage
{
    /// <summary>
    /// What the running app holds in memory: the user, the synced data of this launch (Current), the
    /// booking being made, the hosts it talks to and the phone's last known location.
    /// </summary>
    public class SessionStore
    {
        private static readonly object LocationGate = new object();
        private static Position _currentLocation;
        private static bool _minorDomain;

        /// <summary>The customer on this phone (an empty, unregistered one until the sync loads it).</summary>
        public static User User { get; set; } = new User();

        public static SessionData Current { get; private set; } = new SessionData();

        public static ActiveBookedStore ActiveBooked { get; private set; } = new ActiveBookedStore();

        /// <summary>The TCP booking channel's host (config TcpHost/TcpPort/Admin, or the company's minor domain).</summary>
        public static NetSetting Net { get; private set; } = new NetSetting();

        public static AppOption Option { get; private set; } = new AppOption();

        /// <summary>The phone's last known location; (0, 0) while none is known.</summary>
        public static Position CurrentLocation
        {
            get
            {
                lock (LocationGate) return _currentLocation;
            }
            set
            {
                lock (LocationGate) _currentLocation = value;
            }
        }

        public static double CurrentLat => CurrentLocation.Latitude;

        public static double CurrentLng => CurrentLocation.Longitude;

        /// <summary>
        /// A new session for a start of the app: no user, no synced data, no booking, the default
        /// hosts and options of the loaded config. The last known location is kept.
        /// </summary>
        public static void Init()
        {
            User = new User();
            Current = new SessionData();
            LanguageManager.Apply();
            ActiveBooked = new ActiveBookedStore();
            _minorDomain = false;
            ApplyConfig();
        }

        /// <summary>The text in the session's language: the Vietnamese one, or the English one (else the Vietnamese).</summary>
        public static string GetDefaultStrings(string vi, string en) =>
            (Current.Language == Language.Vi || string.IsNullOrWhiteSpace(en) ? vi : en) ?? string.Empty;

        /// <summary>
        /// Talks to the company's own domain from now on: the TCP host and port, the HTTP base and
        /// the web domain (Net.Admin); a blank or non-positive part leaves that part as it was.
        /// Config loads no longer change the hosts until the next Init.
        /// </summary>
        public static void RegistryMinorDomain(string tcpDomain, int tcpPort, string httpDomain, string webDomain)
        {
            _minorDomain = true;
            Net = new NetSetting
            {
                IpAddress = string.IsNullOrWhiteSpace(tcpDomain) ? Net.IpAddress : tcpDomain.Trim(),
                Port = tcpPort > 0 ? tcpPort : Net.Port,
                Admin = string.IsNullOrWhiteSpace(webDomain) ? Net.Admin : webDomain.Trim()
            };
            if (!string.IsNullOrWhiteSpace(httpDomain))
            {
                NetStore.Current.Http = httpDomain.Trim();
            }
        }

        /// <summary>Takes the options, and unless a minor domain is registered the hosts, from ConfigParam.</summary>
        internal static void ApplyConfig()
        {
            Option = new AppOption
            {
                IsBaGateWay = ConfigParam.GetBoolean("IsBaGateWay"),
                IsTaxiG7 = ConfigParam.GetBoolean("IsTaxiG7")
            };
            if (_minorDomain) return;
            Net = new NetSetting
            {
                IpAddress = ConfigParam.TcpHost,
                Port = ConfigParam.TcpPort,
                Admin = ConfigParam.Admin
            };
            var http = ConfigParam.Http;
            if (!string.IsNullOrWhiteSpace(http))
            {
                NetStore.Current.Http = http.Trim();
            }
        }
    }

    /// <summary>The synced data of this launch, as the load screen builds it.</summary>
    public class SessionData
    {
        public List<Company> Companies { get; set; } = new List<Company>();

        public List<VehicleType> VehicleTypes { get; set; } = new List<VehicleType>();

        /// <summary>The synced fare tables.</summary>
        public List<Price> Prices => PriceDao.All();

        /// <summary>The service areas by landmark id (landmarks without routes are left out).</summary>
        public Dictionary<int, RegionArea> Regions { get; set; } = new Dictionary<int, RegionArea>();

        /// <summary>The language names are shown in (Vi/En names of routes and vehicle types).</summary>
        public Language Language { get; set; } = Language.En;
    }

    /// <summary>The TCP booking channel: host, port, and Admin (the web domain the terms link names).</summary>
    public class NetSetting
    {
        public string IpAddress { get; set; }

        public int Port { get; set; }

        public string Admin { get; set; }
    }

    /// <summary>Build options from the app config.</summary>
    public class AppOption
    {
        /// <summary>Ask the gateway for the company's domain before syncing.</summary>
        public bool IsBaGateWay { get; set; }

        /// <summary>The G7 taxi build (its own partner check before the first page).</summary>
        public bool IsTaxiG7 { get; set; }
    }
}
