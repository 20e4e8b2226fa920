// Stand-in backend: a replacement for the company's server (which can't be had here), for running
// and testing the app here. HTTP on loopback only (System.Net.HttpListener):
//   POST /api/{Method}  binary calls (ByteSerializer bodies) and JSON calls (HttpResponse<T> envelope)
//   GET  /files/{name}  a file from data/files (for HttpDownloadAction)
//   GET  /maps/api/place/...  the Google Places replacement (AddressApi.cs)
// Unknown method or path -> 404 with an empty body; an unreadable request body -> 400.
// The TCP dispatch channel listens beside it on its own port (TcpApi.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Shared.Connect.Http.Core;
using Shared.Connect.SerializeByte;

namespace TordeNex.Server
{
    public sealed partial class BackendServer : IDisposable
    {
        /// <summary>Setting naming the folder of the state file (default: state/ beside the program).</summary>
        public const string StateSetting = "TORDENEX_SERVER_STATE";

        private sealed record Route(string ContentType, Func<byte[], CallLog, byte[]> Run);

        /// <summary>What one call prints: who called and how it ended.</summary>
        private sealed class CallLog { public string Who, Note; }

        /// <summary>A refused JSON request: becomes the envelope's ErrorCode and Message.</summary>
        private sealed class ApiError : Exception
        {
            public ApiError(ErrorCode code, string message) : base(message) => Code = code;
            public ErrorCode Code { get; }
        }

        /// <summary>An unreadable request body: answered 400.</summary>
        private sealed class BadRequest : Exception { public BadRequest(string message) : base(message) { } }

        private readonly HttpListener _listener;
        private readonly Dictionary<string, Route> _routes = new Dictionary<string, Route>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Func<System.Collections.Specialized.NameValueCollection, object>> _gets =
            new Dictionary<string, Func<System.Collections.Specialized.NameValueCollection, object>>(StringComparer.OrdinalIgnoreCase);
        private readonly object _gate = new object();
        private readonly string _dataDir;
        private readonly ServerData _data;
        private readonly ServerState _state;

        public int Port { get; }
        public string BaseUrl => $"http://127.0.0.1:{Port}/";

        private BackendServer(HttpListener listener, int port, string dataDir, string stateDir, int? tcpPort)
        {
            _listener = listener;
            Port = port;
            _dataDir = dataDir;
            _data = ServerData.Load(dataDir);
            _state = ServerState.Load(stateDir);
            RegisterAccountApis();
            RegisterTripApis();
            RegisterSyncApis();
            RegisterAddressApis();
            TcpPort = StartTcp(tcpPort ?? _sync.Settings.TcpPort);
            _ = AcceptLoop();
        }

        /// <summary>
        /// Starts listening on http://127.0.0.1:port/ (port 0: a free one) and for TCP on 127.0.0.1:tcpPort
        /// (default: server.json "TcpPort"; a free one when that or port is 0). dataDir defaults to data/
        /// beside the program, stateDir to env TORDENEX_SERVER_STATE, else state/ beside the program.
        /// </summary>
        public static BackendServer Start(int port = 0, string dataDir = null, string stateDir = null, int? tcpPort = null)
        {
            dataDir ??= Path.Combine(AppContext.BaseDirectory, "data");
            stateDir ??= Environment.GetEnvironmentVariable(StateSetting);
            if (string.IsNullOrWhiteSpace(stateDir)) stateDir = Path.Combine(AppContext.BaseDirectory, "state");
            for (var attempt = 0; ; attempt++)
            {
                var chosen = port != 0 ? port : FreePort();
                var listener = new HttpListener();
                listener.Prefixes.Add($"http://127.0.0.1:{chosen}/");
                try { listener.Start(); }
                catch (HttpListenerException) when (port == 0 && attempt < 5) { listener.Close(); continue; } // taken meanwhile
                try { return new BackendServer(listener, chosen, dataDir, stateDir, port == 0 ? 0 : tcpPort); }
                catch (Exception) { listener.Close(); throw; } // e.g. the TCP port is taken
            }
        }

        /// <summary>The last SMS sent to a phone (the one-time code goes only there), or null.</summary>
        public string LastSms(string phone)
        {
            lock (_gate) return _state.Sms.TryGetValue(NormalPhone(phone) ?? "", out var text) ? text : null;
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
            StopTcp();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task AcceptLoop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { break; } // stopped
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            var (status, body, type) = (404, Array.Empty<byte>(), "application/octet-stream");
            string line;
            if (request.HttpMethod == "POST" && path.StartsWith("/api/", StringComparison.Ordinal))
            {
                var method = path.Substring(5);
                var log = new CallLog { Note = "unknown API" };
                if (_routes.TryGetValue(method, out var route))
                {
                    (status, type, log.Note) = (200, route.ContentType, null);
                    try
                    {
                        using var input = new MemoryStream();
                        request.InputStream.CopyTo(input);
                        body = route.Run(input.ToArray(), log);
                        log.Note ??= "ok";
                    }
                    catch (BadRequest e) { (status, log.Note) = (400, "bad request: " + e.Message); }
                    catch (Exception e) { (status, log.Note) = (500, "server error: " + e.Message); }
                }
                line = $"API {method} {log.Who ?? "-"} -> {log.Note}";
            }
            else if (request.HttpMethod == "GET" && _gets.TryGetValue(path, out var get))
            {
                var reply = get(request.QueryString);
                (status, body, type) = (200, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply)), "application/json");
                line = $"GET {path}?{request.Url.Query.TrimStart('?')} -> {status}";
            }
            else
            {
                // GET /files/{name}: a plain file name only (no folders) from data/files.
                var name = path.StartsWith("/files/", StringComparison.Ordinal) ? Uri.UnescapeDataString(path.Substring(7)) : "";
                var file = Path.Combine(_dataDir, "files", name);
                if (request.HttpMethod == "GET" && name.Length > 0 && name == Path.GetFileName(name) && File.Exists(file))
                    (status, body, type) = (200, File.ReadAllBytes(file), name.EndsWith(".txt") ? "text/plain; charset=utf-8" : type);
                line = $"{request.HttpMethod} {path} -> {status} ({body.Length} bytes)";
            }
            Console.WriteLine(line);
            try
            {
                var response = context.Response;
                (response.StatusCode, response.ContentType, response.ContentLength64) = (status, type, body.Length);
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }
            catch (Exception) { } // the client went away
        }

        /// <summary>A binary call: request and reply by ByteSerializer; a null reply is an empty body.</summary>
        private void Binary<TReq, TRes>(string method, Func<TReq, CallLog, TRes> handler) where TReq : class, new()
        {
            _routes[method] = new Route("application/octet-stream", (body, log) =>
            {
                TReq request;
                try { request = ByteSerializer.Deserialize<TReq>(body) ?? new TReq(); }
                catch (Exception e) { throw new BadRequest(e.Message); }
                TRes reply;
                lock (_gate) reply = handler(request, log);
                if (reply == null) log.Note ??= "no result";
                return ByteSerializer.Serialize(reply);
            });
        }

        /// <summary>
        /// A JSON call: the reply is the HttpResponse envelope (ApiError -> its ErrorCode and Message).
        /// A body without a request object (empty or "null") gets an empty reply: no result.
        /// </summary>
        private void Json<TReq, TRes>(string method, Func<TReq, CallLog, TRes> handler) where TReq : class
        {
            _routes[method] = new Route("application/json", (body, log) =>
            {
                TReq request;
                try { request = JsonConvert.DeserializeObject<TReq>(Encoding.UTF8.GetString(body)); }
                catch (JsonException e) { throw new BadRequest(e.Message); }
                if (request == null)
                {
                    log.Note = "no request -> no result";
                    return Array.Empty<byte>();
                }
                var envelope = new HttpResponse<TRes> { ErrorCode = ErrorCode.NoError };
                try
                {
                    lock (_gate) envelope.Data = handler(request, log);
                }
                catch (ApiError e)
                {
                    envelope.ErrorCode = e.Code;
                    envelope.Message = e.Message;
                    log.Note = $"{e.Code}: {e.Message}";
                }
                return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(envelope));
            });
        }

        private static ApiError Fail(string message) => new ApiError(ErrorCode.InvalidData, message);

        private static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
