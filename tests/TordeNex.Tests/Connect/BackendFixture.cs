/*
 * Starts the backend server in-process with a private state folder and points the shared HTTP base
 * URL at it. Controllers built without their own URL therefore reach this server. Api wraps a
 * controller's callbacks in a TaskCompletionSource. Ok fails on any error; Err fails if the call
 * completes. Each test class that takes the fixture gets one server, stopped and its folder
 * deleted in Dispose.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Shared.Connect;
using Shared.Connect.Http;
using Shared.Connect.Http.Core;
using TordeNex.Server;
using Xunit;

namespace TordeNex.Tests.Connect
{
    /// <summary>The backend replacement, started once in-process on a free loopback port with a fresh state folder.</summary>
    public sealed class BackendFixture : IDisposable
    {
        /// <summary>
        /// The GUID makes the folder unique, so no run inherits accounts or trips from an earlier
        /// one.
        /// </summary>
        private readonly string _stateDir = Path.Combine(Path.GetTempPath(), "tordenex-server-" + Guid.NewGuid().ToString("N"));

        public BackendFixture()
        {
            Server = BackendServer.Start(stateDir: _stateDir);
            // This is a global setting: every controller that relies on the default base URL talks
            // to this server from now on.
            NetStore.Current.Http = Server.BaseUrl;
        }

        public BackendServer Server { get; }

        /// <summary>The one-time code of the last SMS the server sent to the phone.</summary>
        public string LastCode(string phone) => Regex.Match(Server.LastSms(phone) ?? "", @"\d{4}$").Value;

        /// <summary>Signs a phone in as the app does: CustLogin, then Validate with the SMS code and a password.</summary>
        public async Task SignUp(string phone, string password)
        {
            await Api.Ok(new SignInController(), new SignInRequest { PhoneNumber = phone });
            // Order matters: Validate needs the code from the SMS that the CustLogin call above
            // makes the server send.
            var validated = await Api.Ok(new ValidateController(), new ValidateRequest { Phone = phone, VerifyCode = LastCode(phone), Password = password });
            Assert.Equal(1, validated.Status);
        }

        public void Dispose()
        {
            Server.Dispose();
            // A folder that cannot be deleted is ignored, so cleanup never fails the test run.
            try { Directory.Delete(_stateDir, true); } catch (IOException) { }
        }
    }

    /// <summary>Runs a controller as the app does and waits (10 s at most) for its main-thread callback.</summary>
    internal static class Api
    {
        public static async Task<T> Run<T>(Func<TaskCompletionSource<T>, Task> start)
        {
            // RunContinuationsAsynchronously keeps the awaiting test from resuming inline inside
            // the controller's callback.
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            await start(done);
            // If no callback ever fires, WaitAsync throws a TimeoutException after 10 seconds
            // instead of hanging the run.
            return await done.Task.WaitAsync(TimeSpan.FromSeconds(10));
        }

        /// <summary>
        /// Binary pipeline: any error code becomes a faulted task. TrySet calls let only the first
        /// callback decide the outcome.
        /// </summary>
        public static Task<TRes> Ok<TReq, TRes>(HttpAction<TReq, TRes> action, TReq request) where TReq : class, new() where TRes : class, new() =>
            Run<TRes>(done => action.OnSubscribe(request)
                .OnError((code, _) => done.TrySetException(new Exception("API error " + code)))
                .OnComplete(r => done.TrySetResult(r)));

        /// <summary>
        /// JSON pipeline: same as the binary one, but the error message also carries the envelope's
        /// Message when there is one.
        /// </summary>
        public static Task<TRes> Ok<TReq, TRes>(HttpJsonAction<TReq, TRes> action, TReq request) where TReq : class, new() where TRes : class, new() =>
            Run<TRes>(done => action.OnSubscribe(request)
                .OnError((code, r) => done.TrySetException(new Exception($"API error {code}: {r?.Message}")))
                .OnComplete(r => done.TrySetResult(r)));

        /// <summary>
        /// The reverse of Ok: an error is the expected result, and completion faults the task. The
        /// caller subscribes the action, or leaves it unsubscribed to test a missing request.
        /// </summary>
        public static Task<(ErrorCode Code, TRes Result)> Err<TReq, TRes>(HttpAction<TReq, TRes> action) where TReq : class, new() where TRes : class, new() =>
            Run<(ErrorCode, TRes)>(done => action
                .OnError((code, r) => done.TrySetResult((code, r)))
                .OnComplete(_ => done.TrySetException(new Exception("completed without error"))));

        public static Task<(ErrorCode Code, HttpResponse<TRes> Result)> Err<TReq, TRes>(HttpJsonAction<TReq, TRes> action) where TReq : class, new() where TRes : class, new() =>
            Run<(ErrorCode, HttpResponse<TRes>)>(done => action
                .OnError((code, r) => done.TrySetResult((code, r)))
                .OnComplete(_ => done.TrySetException(new Exception("completed without error"))));

        /// <summary>A loopback address where nothing listens.</summary>
        public static string ClosedPortUrl()
        {
            // Port 0 lets the operating system pick a free port. Stopping the listener frees it
            // again, so the URL points where nothing listens.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return $"http://127.0.0.1:{port}/";
        }
    }
}
