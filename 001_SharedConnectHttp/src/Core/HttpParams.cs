using System.Collections.Generic;
using System.Net;

namespace Shared.Connect.Http.Core
{
    /// <summary>
    /// Settings of one API call.
    /// </summary>
    public class HttpParams
    {
        public string Url { get; set; }
        public string MethodName { get; set; }
        public string RequestUri { get; set; }
        public Dictionary<string, string> RequestHeaders { get; set; }
        /// <summary>Milliseconds; used when IsTimeOut is set.</summary>
        public int Timeout { get; set; } = 30000;
        public bool IsTimeOut { get; set; } = true;
        /// <summary>Attempts left; a transport failure uses one.</summary>
        public int Retry { get; set; } = 1;
        public bool IsMultiRequest { get; set; }
        public int Id { get; set; }
        public bool IsCrypt { get; set; }
    }

    /// <summary>
    /// The server answered with a status other than success.
    /// </summary>
    public class HttpStatusException : System.Exception
    {
        public HttpStatusException(HttpStatusCode statusCode, string message = null)
            : base(message ?? $"HTTP {(int)statusCode} {statusCode}")
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
