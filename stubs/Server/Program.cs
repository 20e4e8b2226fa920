// Stand-in backend: a replacement for the company's server (which can't be had here), for running
// and testing the app here. Starts BackendServer on 127.0.0.1 and runs until Ctrl+C, SIGTERM, or the
// end of a typed (terminal) input.
// Port: env TORDENEX_SERVER_PORT, else data/server.json {"Port": ...}.
// TCP dispatch port: env TORDENEX_SERVER_TCP_PORT, else data/server.json {"TcpPort": ...}.
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;
using TordeNex.Server;

var port = int.TryParse(Environment.GetEnvironmentVariable("TORDENEX_SERVER_PORT"), out var envPort)
    ? envPort
    : (int?)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "server.json")))["Port"] ?? 0;

int? tcpPort = int.TryParse(Environment.GetEnvironmentVariable("TORDENEX_SERVER_TCP_PORT"), out var envTcpPort) ? envTcpPort : null;

using var server = BackendServer.Start(port, tcpPort: tcpPort);
Console.WriteLine($"TordeNex backend on {server.BaseUrl}, TCP dispatch on 127.0.0.1:{server.TcpPort}");

var done = new ManualResetEventSlim();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; done.Set(); };
if (!Console.IsInputRedirected)
    new Thread(() => { while (Console.In.ReadLine() != null) { } done.Set(); }) { IsBackground = true }.Start();
done.Wait();
Console.WriteLine("TordeNex backend stopped");
