// Stand-in backend: a replacement for the company's server (which can't be had here), for running
// and testing the app here. The TCP dispatch channel on 127.0.0.1:TcpPort (data/server.json "TcpPort",
// Start's tcpPort overriding it; 0, or an HTTP port of 0: a free one). Frames as Shared.Connect.Tcp's
// TcpFrame (int16 type, int32 body length, ByteSerializer body; little-endian). Each connection runs
// on its own task; one console line per message received.
//   InitBook (1202)  BookId = a new Guid. Candidates: the cars of data/cars.json of the CarType (0 = any)
//                    within 10 km of (Lat, Lng), not serving a trip caught in this run (until that trip
//                    is finished or cancelled), whose company is neither in BlockComp nor in the
//                    account's BlockCompanies, and is in FavComp when that is not empty.
//                    CarsInfo (2102, CarCount = the candidates) at once; none: OperatorCancel (2151).
//                    Else the nearest is caught: the trip is stored (OrderCode "TN000001"..., CaughtCar, the car's driver and plate,
//                    Price = ChildPricesV3's for the car's type, else its company's prices.json fare for
//                    Distance), and after 300 ms CatchedCar (2104). A goods order (IsOrderTrip) then gets
//                    OrderTrip (2118: SenderPayment = Price + NewOrderTrip.ServiceValue, ShippingMark =
//                    "TN-" + the BookId's last 6 characters) and OrderDriverInfo (2119: the same car).
// Another message type or a malformed frame: printed, and the connection closed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Shared.Connect.Http.OrderTrip;
using Shared.Connect.SerializeByte;
using Shared.Connect.Tcp;
using Shared.Connect.Tcp.Reader;
using Shared.Connect.Tcp.Writer;

namespace TordeNex.Server
{
    /// <summary>cars.json: a car dispatch can catch, its driver, and where it waits.</summary>
    public sealed class CarData
    {
        public string Plate, Driver, Phone;
        public int CompanyId, CarType;
        public double Lat, Lng;
    }

    public sealed partial class BackendServer
    {
        private const double CarRangeMetres = 10000;
        private const string NoCarMessage = "No car is free near the pickup.";
        private static readonly TimeSpan CatchDelay = TimeSpan.FromMilliseconds(300);

        private readonly CancellationTokenSource _tcpStop = new CancellationTokenSource();
        /// <summary>The trip (BookId) each car caught in this run serves, by plate (under _gate).</summary>
        private readonly Dictionary<string, string> _carTrips = new Dictionary<string, string>();
        private TcpListener _tcp;

        public int TcpPort { get; }

        /// <summary>Listens on 127.0.0.1:port (0: a free one) and answers the port taken.</summary>
        private int StartTcp(int port)
        {
            _tcp = new TcpListener(IPAddress.Loopback, port);
            _tcp.Start();
            _ = TcpAcceptLoop();
            return ((IPEndPoint)_tcp.LocalEndpoint).Port;
        }

        private void StopTcp()
        {
            _tcpStop.Cancel();
            _tcp?.Stop();
        }

        private async Task TcpAcceptLoop()
        {
            while (!_tcpStop.IsCancellationRequested)
            {
                TcpClient client;
                try { client = await _tcp.AcceptTcpClientAsync(_tcpStop.Token); }
                catch (Exception) { break; } // stopped
                _ = Task.Run(() => Serve(client));
            }
        }

        private async Task Serve(TcpClient client)
        {
            using var connection = client;
            var stream = client.GetStream();
            var frames = new TcpFrameReader();
            var buffer = new byte[4096];
            try
            {
                int read;
                while ((read = await stream.ReadAsync(buffer, _tcpStop.Token)) > 0)
                    foreach (var message in frames.Append(buffer, read))
                    {
                        if (message.Type != BaMessageType.InitBook)
                        {
                            Console.WriteLine($"TCP {message.Type} -> unknown type, connection closed");
                            return;
                        }
                        InitBookMessage1202 book;
                        try { book = message.Read<InitBookMessage1202>(); }
                        catch (Exception e) { throw new InvalidDataException("InitBook: " + e.Message); }
                        await InitBook(stream, book ?? throw new InvalidDataException("InitBook: empty body"));
                    }
            }
            catch (InvalidDataException e) { Console.WriteLine($"TCP malformed frame ({e.Message}) -> connection closed"); }
            catch (Exception e) when (e is IOException or SocketException or OperationCanceledException or ObjectDisposedException)
            {
                // The client went away, or the server stopped.
            }
            catch (Exception e) { Console.WriteLine($"TCP server error ({e.Message}) -> connection closed"); }
        }

        private async Task InitBook(NetworkStream stream, InitBookMessage1202 m)
        {
            var bookId = Guid.NewGuid().ToString();
            List<CarData> candidates;
            Trip trip = null;
            lock (_gate)
            {
                var blocked = new HashSet<int>(m.BlockComp ?? new List<int>());
                if (NormalPhone(m.Phone) is { } phone && _state.Accounts.TryGetValue(phone, out var account))
                    blocked.UnionWith(account.BlockCompanies);
                var favourite = m.FavComp ?? new List<int>();
                candidates = _data.Cars
                    .Where(c => (m.CarType == 0 || c.CarType == m.CarType) && !Busy(c) && !blocked.Contains(c.CompanyId)
                                && (favourite.Count == 0 || favourite.Contains(c.CompanyId)))
                    .Select(c => (c, metres: Geo.Metres(m.Lat, m.Lng, c.Lat, c.Lng)))
                    .Where(x => x.metres <= CarRangeMetres).OrderBy(x => x.metres).Select(x => x.c).ToList();
                // The nearest is caught (and busy) at once, so no other booking can take it meanwhile.
                if (candidates.Count > 0) trip = CaughtTrip(bookId, m, candidates[0]);
            }
            var car = candidates.FirstOrDefault();
            var payment = trip == null ? 0 : trip.Price + (m.NewOrderTrip?.ServiceValue ?? 0);
            Console.WriteLine($"TCP InitBook {m.Phone ?? "-"} -> {candidates.Count} cars, " + (car == null
                ? "cancelled: no car"
                : $"caught {car.Plate} ({_data.Company(car.CompanyId)?.Name}), {trip.OrderCode}" + (m.IsOrderTrip ? $", sender pays {payment}" : "")));

            await Send(stream, BaMessageType.CarsInfo, new CarsInfoMessage2102 { BookId = bookId, CarCount = candidates.Count });
            if (car == null)
            {
                await Send(stream, BaMessageType.OperatorCancel, new OperatorCancelMessage2151 { BookId = bookId, Message = NoCarMessage });
                return;
            }
            await Task.Delay(CatchDelay, _tcpStop.Token);
            await Send(stream, BaMessageType.CatchedCar, Driver(new CatchedCarMessage2104(), bookId, car));
            if (!m.IsOrderTrip) return;
            await Send(stream, BaMessageType.OrderTrip, new OrderTripMessage2118
            {
                BookId = bookId, SenderPayment = payment, ShippingMark = "TN-" + bookId[^6..].ToUpperInvariant(),
            });
            await Send(stream, BaMessageType.OrderDriverInfo, Driver(new OrderDriverInfoMessage2119(), bookId, car));
        }

        /// <summary>Stores the trip the car caught (as InitMultiTrip stores its trips) and marks the car busy.</summary>
        private Trip CaughtTrip(string bookId, InitBookMessage1202 m, CarData car)
        {
            var price = m.ChildPricesV3?.FirstOrDefault(p => p.CarType == car.CarType)?.Price
                        ?? _data.Prices.FirstOrDefault(p => p.CompanyId == car.CompanyId && p.CarType == car.CarType)?.PriceFor(m.Distance / 1000.0)
                        ?? 0;
            var speed = _data.Vehicle(car.CarType)?.SpeedKmh ?? 25;
            var trip = new Trip
            {
                BookId = bookId, OrderCode = $"TN{++_state.LastOrderNumber:D6}", Mobile = NormalPhone(m.Phone) ?? m.Phone,
                CompanyId = car.CompanyId, CarType = car.CarType, DriverName = car.Driver, Plate = car.Plate, From = m.FromAddress, To = m.ToAddress,
                Comment = m.Comment, SaleOffCode = m.Promotion, IsOrderTrip = m.IsOrderTrip, OrderTrip = m.NewOrderTrip,
                Price = price, DistanceMetres = (int)Math.Round(m.Distance), DurationSeconds = (int)Math.Round(m.Distance / (speed / 3.6)),
                Status = OrderStatus.CaughtCar, CreatedTime = Now, UpdatedTime = Now,
            };
            _state.Trips[bookId] = trip;
            _carTrips[car.Plate] = bookId;
            _state.Save();
            return trip;
        }

        /// <summary>A car is busy while the trip it caught in this run is not finished (nor cancelled).</summary>
        private bool Busy(CarData car) => _carTrips.TryGetValue(car.Plate, out var bookId)
                                          && _state.Trips.TryGetValue(bookId, out var trip) && Group(trip.Status) != OrderGroupStatus.Complete;

        private static T Driver<T>(T message, string bookId, CarData car) where T : CatchedCarMessage2104
        {
            (message.BookId, message.DriverName, message.DriverPhone, message.Plate) = (bookId, car.Driver, car.Phone, car.Plate);
            (message.CarType, message.CompanyId, message.Lat, message.Lng) = (car.CarType, car.CompanyId, (float)car.Lat, (float)car.Lng);
            return message;
        }

        private Task Send(NetworkStream stream, BaMessageType type, object body)
        {
            var frame = TcpFrame.Write(type, ByteSerializer.Serialize(body));
            return stream.WriteAsync(frame, 0, frame.Length, _tcpStop.Token);
        }
    }
}
