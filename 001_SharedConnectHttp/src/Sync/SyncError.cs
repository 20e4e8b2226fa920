using Shared.Connect.Constant;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http.Sync
{
    /// <summary>Reports a failed start-up sync to the server; the reply carries nothing.</summary>
    public class SyncErrorController : Core.HttpAction<SyncErrorRequest, SyncErrorResponse>
    {
    }

    /// <summary>Response = the failed reply as JSON (or the error text); Description = what the app showed.</summary>
    public class SyncErrorRequest
    {
        [PropertyIndex(Index = 0)]
        public string PhoneNumber { get; set; }
        [PropertyIndex(Index = 1)]
        public string Response { get; set; }
        [PropertyIndex(Index = 2)]
        public SyncErrorType SyncErrorType { get; set; }
        [PropertyIndex(Index = 3)]
        public string Description { get; set; }
    }

    /// <summary>No fields: the server only acknowledges the report.</summary>
    public class SyncErrorResponse
    {
    }
}
