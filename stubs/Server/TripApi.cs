// Stand-in backend: a replacement for the company's server (which can't be had here), for running
// and testing the app here. The JSON-envelope calls. Calls that carry a phone and password refuse a
// wrong pair with ErrorCode.InvalidData ("Wrong phone number or password").
//   OnlineHistoryV3  seeded trips (data/histories.json) + this account's booked trips (a caught car's driver and plate), newest first,
//                    those with BookTime > RecentBookTime or listed in UpdateIDs; DeleteIDs are
//                    hidden from then on.
//   InitMultiTrip    stores each trip (BookId as sent, else a new Guid) as SystemReceivedOrder / New
//                    with an OrderCode "TN000001"...; a BookId already booked answers its state.
//   GetMultiTripStatus  the trips asked for. UpdateMultiTripStatus sets OrderState (e.g. CustCancel)
//                    and Comment on trips not finished yet (group Complete = finished) and answers those
//                    trips, each by its BookId as a Guid.
//   GetCustomerHelper (binary)  the support topics of data/helpers.json, their links made absolute (this server).
//   TrackingLocation by BookCode (OrderCode or BookId): at the pick-up until Delivering, then moving
//                    towards the destination at the vehicle's speed; at the destination when Done.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Shared.Connect.Http;
using Shared.Connect.Http.ApiHistory;
using Shared.Connect.Http.OrderTrip;
using Shared.Connect.Model;
using Shared.Connect.ZDeveloper;

namespace TordeNex.Server
{
    public sealed partial class BackendServer
    {
        private void RegisterTripApis()
        {
            Json<HistoryRequestV3, HistoryResponseV3>("OnlineHistoryV3", History);
            Json<TrackingLocationRequest, TrackingLocationResponse>("TrackingLocation", Tracking);
            Binary<GetCustomerHelperRequest, GetCustomerHelperResponse>("GetCustomerHelper", (r, log) => new GetCustomerHelperResponse
            {
                Helpers = _data.Helpers.Select(h => new HelperNewResponse
                {
                    TitleVi = h.TitleVi, TitleEn = h.TitleEn, IconVi = h.IconVi, IconEn = h.IconEn, LinkVi = BaseUrl + h.LinkVi, LinkEn = BaseUrl + h.LinkEn
                }).ToList()
            });
            Json<CheckPriceAndSaleOffCodeRequestV4, CheckPriceAndSaleOffCodeResponseV4>("CheckPriceAndSaleOffCodeV4", CheckPriceV4);
            Json<CheckPriceAndSaleOffCodeRequestV5, CheckPriceAndSaleOffCodeResponseV5>("CheckPriceAndSaleOffCodeV5", CheckPrice);
            Json<GetPromotionRequest, List<PromotionCodeV4>>("GetPromotionV4", Promotions);
            Json<InitMultiTripRequest, InitMultiTripResponse>("InitMultiTrip", InitTrips);
            Json<GetMultiTripStatusRequest, GetMultiTripStatusResponse>("GetMultiTripStatus", (r, log) =>
            {
                var account = Require(log, r.Mobile, r.Password);
                return Statuses(account, r.Trips?.Select(t => t.BookId), r.Lat, r.Lng);
            });
            Json<UpdateMultiTripStatusRequest, UpdateMultiTripStatusResponse>("UpdateMultiTripStatus", UpdateTrips);
            Json<OrderDataSyncRequestV2, OrderDataSyncResponseV2>("OrderDataSyncV2", (r, log) =>
            {
                log.Who = "company " + r.CompanyId;
                if (_data.Company(r.CompanyId) == null) throw Fail("Unknown company " + r.CompanyId);
                // A company without delivery tables (no parcel service) gets null lists.
                var data = _data.OrderData.FirstOrDefault(o => o.CompanyId == r.CompanyId);
                return new OrderDataSyncResponseV2
                {
                    WeightTypes = data?.WeightTypes, PaymentTypes = data?.PaymentTypes,
                    GoodsTypes = data?.GoodsTypes, MoneyTempFee = data?.MoneyTempFee ?? 0,
                };
            });
            Json<GetAllCompanyRequest, GetAllCompanyResponse>("GetAllCompany", (r, log) => new GetAllCompanyResponse
            {
                // Every domain is this server: TCP on 127.0.0.1 and its TCP port, HTTP on its own port.
                Companies = _data.Companies.Select(c => new CompanyItem
                {
                    PK_CompanyID = c.Id, CompanyName = c.Name, TCPDomain = "127.0.0.1", TCPPort = TcpPort,
                    HTTPDomain = BaseUrl, WebDomain = BaseUrl, PrimaryColor = c.PrimaryColor, SecondColor = c.SecondColor,
                }).ToList(),
            });
        }

        private HistoryResponseV3 History(HistoryRequestV3 r, CallLog log)
        {
            var account = Require(log, r.PhoneNumber, r.Password);
            var hidden = account.HiddenBookCodes;
            var newlyHidden = (r.DeleteIDs ?? new List<string>()).Where(id => id != null && !hidden.Contains(id)).Distinct().ToList();
            hidden.AddRange(newlyHidden);
            if (newlyHidden.Count > 0) _state.Save();
            var update = new HashSet<string>(r.UpdateIDs ?? new List<string>());
            var seeded = _data.Histories.TryGetValue(account.Phone, out var list) ? list : new List<HistoryParserOrder>();
            var trips = seeded.Concat(_state.Trips.Values.Where(t => t.Mobile == account.Phone).Select(ToHistory))
                .Where(h => !hidden.Contains(h.BookCode) && (h.BookTime > r.RecentBookTime || update.Contains(h.BookCode)))
                .OrderByDescending(h => h.BookTime).ToList();
            log.Note = trips.Count + " trips";
            return new HistoryResponseV3 { Histories = trips };
        }

        private HistoryParserOrder ToHistory(Trip t)
        {
            var vehicle = _data.Vehicle(t.CarType);
            return new HistoryParserOrder
            {
                BookCode = t.OrderCode, CompanyId = t.CompanyId, CompanyName = _data.Company(t.CompanyId)?.Name,
                CarTypeId = t.CarType, CarTypeVi = vehicle?.NameVi, CarTypeEn = vehicle?.NameEn, SeatNumber = vehicle?.Seats ?? 0,
                CreatedTime = t.CreatedTime, BookTime = t.CreatedTime, FromAddress = t.From, ToAddress = t.To,
                UserNote = t.Comment, PromoCode = t.SaleOffCode, TransportFee = t.Price, Distance = t.DistanceMetres,
                TotalSecond = t.DurationSeconds, PhoneNumber = t.Mobile, NameDrive = t.DriverName, Plate = t.Plate,
                Status = t.Status switch
                {
                    OrderStatus.Done => HistoryStatus.Completed,
                    OrderStatus.CustCancel or OrderStatus.CustCanceled => HistoryStatus.CustomerCancelled,
                    OrderStatus.DriverCancel or OrderStatus.DriverTimeout => HistoryStatus.DriverCancelled,
                    OrderStatus.CantNominate => HistoryStatus.NoCar,
                    _ => HistoryStatus.None,
                },
            };
        }

        private TrackingLocationResponse Tracking(TrackingLocationRequest r, CallLog log)
        {
            var account = Require(log, r.PhoneNumber, r.Password);
            var trip = _state.Trips.Values.FirstOrDefault(t => t.Mobile == account.Phone && (t.OrderCode == r.BookCode || t.BookId == r.BookCode))
                       ?? throw Fail("Unknown BookCode " + r.BookCode);
            var (lat, lng) = Position(trip);
            log.Note = $"{trip.OrderCode} {trip.Status}";
            return new TrackingLocationResponse { Lat = lat, Lng = lng, OrderStatus = trip.Status };
        }

        private InitMultiTripResponse InitTrips(InitMultiTripRequest r, CallLog log)
        {
            var account = Require(log, r.Mobile, r.Password);
            if (r.Trips == null || r.Trips.Count == 0) throw Fail("No trips");
            var states = new List<InitMultiTripBookStateItem>();
            foreach (var item in r.Trips)
            {
                var id = string.IsNullOrWhiteSpace(item.BookId) ? Guid.NewGuid().ToString() : item.BookId;
                string refusal = null;
                if (_state.Trips.TryGetValue(id, out var known))
                    refusal = known.Mobile == account.Phone ? null : "BookId belongs to another account";
                else if (_data.Company(item.CompanyId) == null) refusal = "Unknown company " + item.CompanyId;
                else if (item.FromAddress == null) refusal = "FromAddress is required";
                var trip = refusal == null ? known ?? NewTrip(id, account, item) : null;
                var status = trip?.Status ?? OrderStatus.CantNominate;
                states.Add(new InitMultiTripBookStateItem
                {
                    BookId = id, Msg = refusal ?? (known != null ? "Already booked" : "Received"), OrderStatus = status,
                    OrderCode = trip?.OrderCode, OrderStatusText = Text(status), OrderGroupStatus = Group(status),
                });
            }
            _state.Save();
            log.Note = string.Join(", ", states.Select(s => s.OrderCode ?? s.Msg));
            return new InitMultiTripResponse { Trips = states };
        }

        private Trip NewTrip(string id, Account account, InitMultiTripItem item)
        {
            var metres = item.ToAddress == null ? item.Distance : Geo.Metres(item.FromAddress.Lat, item.FromAddress.Lng, item.ToAddress.Lat, item.ToAddress.Lng);
            var speed = _data.Vehicle(item.CarType)?.SpeedKmh ?? 25;
            var trip = new Trip
            {
                BookId = id, OrderCode = $"TN{++_state.LastOrderNumber:D6}", Mobile = account.Phone,
                CompanyId = item.CompanyId, CarType = item.CarType, From = item.FromAddress, To = item.ToAddress,
                Comment = item.Comment, SaleOffCode = item.SaleOffCode, IsOrderTrip = item.IsOrderTrip, OrderTrip = item.OrderTrip,
                Price = item.TripPrices?.FirstOrDefault(p => p.CarType == item.CarType)?.Price ?? 0,
                DistanceMetres = (int)Math.Round(metres), DurationSeconds = (int)Math.Round(metres / (speed / 3.6)),
                Status = OrderStatus.SystemReceivedOrder, CreatedTime = Now, UpdatedTime = Now,
            };
            _state.Trips[id] = trip;
            return trip;
        }

        private UpdateMultiTripStatusResponse UpdateTrips(UpdateMultiTripStatusRequest r, CallLog log)
        {
            var account = Require(log, r.Mobile, r.Password);
            var updated = new List<UpdatedOrderTripsByMobileItem>();
            foreach (var item in r.Trips ?? new List<UpdateMultiTripStatusItem>())
            {
                if (!Guid.TryParse(item.BookId, out var id) || !_state.Trips.TryGetValue(item.BookId, out var trip) || trip.Mobile != account.Phone
                    || Group(trip.Status) == OrderGroupStatus.Complete) continue;
                trip.Status = item.OrderState;
                trip.Comment = item.Comment ?? trip.Comment;
                trip.UpdatedTime = Now;
                updated.Add(new UpdatedOrderTripsByMobileItem { BookId = id, OrderState = trip.Status, Comment = trip.Comment });
            }
            _state.Save();
            return new UpdateMultiTripStatusResponse { Trips = updated };
        }

        private GetMultiTripStatusResponse Statuses(Account account, IEnumerable<string> bookIds, double lat, double lng)
        {
            var items = (bookIds ?? Enumerable.Empty<string>()).Select(id =>
            {
                if (id == null || !_state.Trips.TryGetValue(id, out var trip) || trip.Mobile != account.Phone)
                    return new GetMultiTripResponseItem { BookId = id, OrderStatus = OrderStatus.None, OrderStatusText = "Unknown trip" };
                var (tripLat, tripLng) = Position(trip);
                return new GetMultiTripResponseItem
                {
                    BookId = id, OrderStatus = trip.Status, OrderStatusText = Text(trip.Status),
                    OrderGroupStatus = Group(trip.Status), Lat = tripLat, Lng = tripLng, // no driver here: DriverInfo/VehicleInfo stay null
                };
            }).ToList();
            return new GetMultiTripStatusResponse { Trips = items, Lat = lat, Lng = lng };
        }

        private static (float, float) Position(Trip t)
        {
            if (t.From == null) return (0, 0);
            if (t.To == null || t.Status != OrderStatus.Delivering && t.Status != OrderStatus.Done) return (t.From.Lat, t.From.Lng);
            var f = t.Status == OrderStatus.Done ? 1 : Math.Clamp((Now - t.UpdatedTime) / 1000.0 / Math.Max(60, t.DurationSeconds), 0, 1);
            return ((float)(t.From.Lat + (t.To.Lat - t.From.Lat) * f), (float)(t.From.Lng + (t.To.Lng - t.From.Lng) * f));
        }

        private static OrderGroupStatus Group(OrderStatus s) => s switch
        {
            OrderStatus.None or OrderStatus.SystemReceivedOrder or OrderStatus.WaitingDriverReceive => OrderGroupStatus.New,
            OrderStatus.DriverReceived or OrderStatus.CaughtCar or OrderStatus.Delivering or OrderStatus.Returning => OrderGroupStatus.Processing,
            _ => OrderGroupStatus.Complete,
        };

        /// <summary>"SystemReceivedOrder" -> "System received order".</summary>
        private static string Text(OrderStatus s)
        {
            var words = Regex.Replace(s.ToString(), "(?<=[a-z])(?=[A-Z])", " ").ToLowerInvariant();
            return char.ToUpperInvariant(words[0]) + words.Substring(1);
        }

        /// <summary>The caller's account (and its phone in the log line), or ErrorCode.InvalidData.</summary>
        private Account Require(CallLog log, string phone, string password)
        {
            log.Who = phone;
            return Authenticate(phone, password) ?? throw Fail("Wrong phone number or password");
        }
    }
}
