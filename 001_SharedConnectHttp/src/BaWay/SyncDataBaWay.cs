using Shared.Connect.Http.Sync;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http.BaWay
{
    /// <summary>The start-up sync of the gateway (multi-company) build: the V6 sync for one app and company.</summary>
    public class SyncDataBaWayController : Core.HttpAction<SyncDataBaWayRequest, SyncDataBaWayResponse>
    {
    }

    /// <summary>The V6 request plus the app's package id and the company it runs for.</summary>
    public class SyncDataBaWayRequest : SyncDataV6Request
    {
        [PropertyIndex(Index = 11)]
        public string AppId { get; set; }
        [PropertyIndex(Index = 12)]
        public int CompanyId { get; set; }
    }

    /// <summary>The gateway sends the V6 reply.</summary>
    public class SyncDataBaWayResponse : SyncDataV6Response
    {
    }
}
