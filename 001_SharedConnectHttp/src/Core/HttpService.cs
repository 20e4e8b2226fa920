/*
 * Each public method turns its input into a message factory and a log text and passes both to
 * Send. Send runs the attempts on one static HttpClient shared by every instance, adds the
 * HttpParams headers, records the call in NetStore's log and refreshes the server clock. It
 * decrements Retry on the caller's own HttpParams object, so a later call through that object
 * starts with what is left.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Shared.Connect.SerializeByte;
using Shared.Connect.Model;
using Shared.Core.Log;

namespace Shared.Connect.Http.Core
{
    /// <summary>
    /// Sends one call as HttpParams describe it: POST to Url + RequestUri with a JSON or a binary
    /// ([PropertyIndex]) body, or a plain GET. A transport failure is retried while Retry lasts,
    /// then ends in TimeoutException; a status other than success throws HttpStatusException at
    /// once. An empty reply body gives null.
    /// </summary>
    public class HttpService
    {
        /// <summary>
        /// The client's own timeout is off, so the per-attempt CancellationTokenSource in Send sets
        /// the only time limit; when IsTimeOut is false, a request waits for the server.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private readonly HttpParams _params;

        public HttpService(HttpParams httpParams)
        {
            _params = httpParams;
        }

        public async Task<T> RequestByJson<T>(object request)
        {
            var json = JsonConvert.SerializeObject(request);
            // A factory is passed rather than a message because an HttpRequestMessage cannot be
            // sent twice, and each retry needs a fresh one.
            var body = await Send(() => new HttpRequestMessage(HttpMethod.Post, _params.Url + _params.RequestUri)
            {
                Content = new StringContent(json, Encoding.UTF8, "application/json")
            }, json);
            return body.Length == 0 ? default : JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(body));
        }

        public async Task<T> RequestByByte<T>(object request)
        {
            var bytes = ByteSerializer.Serialize(request);
            var body = await Send(() => new HttpRequestMessage(HttpMethod.Post, _params.Url + _params.RequestUri)
            {
                Content = new ByteArrayContent(bytes) { Headers = { ContentType = new MediaTypeHeaderValue("application/octet-stream") } }
            }, JsonConvert.SerializeObject(request));
            return body.Length == 0 ? default : ByteSerializer.Deserialize<T>(body);
        }

        public async Task<T> GetAsync<T>(string url)
        {
            var body = await Send(() => new HttpRequestMessage(HttpMethod.Get, url), url);
            return body.Length == 0 ? default : JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(body));
        }

        private async Task<byte[]> Send(Func<HttpRequestMessage> create, string requestLog)
        {
            var apiLog = new ApiLogModel { Url = _params.Url, Key = _params.RequestUri, RequestJson = requestLog };
            // The entry is stored before sending and filled in later, since ResponseJson is set on
            // this same object.
            if (!_params.IsMultiRequest) NetStore.AddApiLog(apiLog);
            do
            {
                try
                {
                    using var message = create();
                    if (_params.RequestHeaders != null)
                        foreach (var header in _params.RequestHeaders)
                            message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    // With the default 30000, an attempt still running after 30 s is cancelled;
                    // the cancellation exception falls to the general catch and uses one retry.
                    using var cancel = _params.IsTimeOut ? new CancellationTokenSource(_params.Timeout) : new CancellationTokenSource();
                    using var response = await Client.SendAsync(message, cancel.Token);
                    var body = await response.Content.ReadAsByteArrayAsync();
                    apiLog.ResponseJson = $"{(int)response.StatusCode} {body.Length} bytes";
                    // The server's clock, from the reply's Date (promotions end by it).
                    if (response.Headers.Date is DateTimeOffset date) NetStore.Current.RealServerTime = date.ToUnixTimeMilliseconds();
                    // The Date is taken even from a failed reply; a failing status is thrown
                    // without a retry, because the catch below lets it through.
                    if (!response.IsSuccessStatusCode) throw new HttpStatusException(response.StatusCode);
                    return body;
                }
                catch (HttpStatusException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    apiLog.ResponseJson = e.Message;
                    Logger.Debug("API-Response " + _params.RequestUri, e.Message);
                    // Retry counts attempts: with 3, failures leave 2, 1 and then 0, and the third
                    // failure throws; the default 1 gives a single attempt.
                    if (--_params.Retry <= 0) throw new TimeoutException(e.Message);
                }
            } while (true);
        }
    }
}
