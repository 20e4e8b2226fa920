// Stand-in backend: a replacement for the company's server (which can't be had here), for running
// and testing the app here. The price check (CheckPriceAndSaleOffCodeV4/V5), computed from the
// coordinates and data/prices.json, promotions.json and orderdata.json:
//   Distance (m) = haversine From->To (+ To->Other when OtherCoordinate is set); Duration (s) from the
//   vehicle type's average speed; Polyline/OtherPolyline = Google-encoded straight lines.
//   Price per vehicle type of the company (only CarTypeId when > 0); top-level Price/MaxPrice = the
//   CarTypeId's, else the cheapest. A valid promo code fills MoneySale/PercentSale/ValueSale (the
//   discount in VND) per vehicle; Price itself stays undiscounted. WeightFee = weight type surcharge
//   (money, % of the price, or per kg) + goods type surcharge; DebtFee = the company's MoneyTempFee
//   when DebtMoney > 0. Fees are reported apart, not added to Price.
// GetPromotionV4: the codes of promotions.json that have not ended and serve the company (no
//   CompanyIds: every company); one use each (TimeUsed = the account's trips with the code).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Shared.Connect.Constant;
using Shared.Connect.Http;
using Shared.Connect.Http.OrderTrip;
using Shared.Core.Model;

namespace TordeNex.Server
{
    public sealed partial class BackendServer
    {
        private CheckPriceAndSaleOffCodeResponseV5 CheckPrice(CheckPriceAndSaleOffCodeRequestV4 r, CallLog log)
        {
            Require(log, r.UserName, r.Password);
            var company = _data.Company(r.CompanyId) ?? throw Fail("Unknown company " + r.CompanyId);
            if (!IsSet(r.FromCoordinate) || !IsSet(r.ToCoordinate)) throw Fail("FromCoordinate and ToCoordinate are required");
            var hasOther = IsSet(r.OtherCoordinate);
            var metres = Geo.Metres(r.FromCoordinate, r.ToCoordinate) + (hasOther ? Geo.Metres(r.ToCoordinate, r.OtherCoordinate) : 0);
            var km = metres / 1000;

            var (promo, promoStatus, promoMessage) = FindPromotion(r.SaleCode, company.Id);
            var tables = (r.CarTypeId > 0 ? new List<int> { r.CarTypeId } : company.CarTypes)
                .Select(t => _data.Prices.FirstOrDefault(p => p.CompanyId == company.Id && p.CarType == t))
                .Where(p => p != null).ToList();
            if (tables.Count == 0) throw Fail($"{company.Name} has no price for car type {r.CarTypeId}");

            var orderData = _data.OrderData.FirstOrDefault(o => o.CompanyId == company.Id);
            var debtFee = r.DebtMoney > 0 ? orderData?.MoneyTempFee ?? 0 : 0;
            var prices = tables.Select(t =>
            {
                var price = t.PriceFor(km);
                var item = new VehicleWithPriceV3
                {
                    CarType = t.CarType, Price = price, MaxPrice = PriceData.RoundThousand(price * (100 + t.MaxPercent) / 100.0),
                    DriverPrice = price, DebtFee = debtFee,
                    Description = $"{company.Name} {_data.Vehicle(t.CarType)?.NameEn ?? t.CarType.ToString()}",
                };
                item.DriverMaxPrice = item.MaxPrice;
                if (promo == null) return item;
                item.PromoteFormat = promo.Type;
                if (promo.Type == PromoteType.Percent)
                {
                    item.PercentSale = promo.Value;
                    var sale = price * promo.Value / 100;
                    item.ValueSale = promo.MaxMoney > 0 ? Math.Min(sale, promo.MaxMoney) : sale;
                }
                else item.ValueSale = item.MoneySale = Math.Min(promo.Value, price);
                item.SuggestSaleCode = "-" + Money(item.ValueSale);
                return item;
            }).ToList();

            var chosen = prices.FirstOrDefault(p => p.CarType == r.CarTypeId) ?? prices.OrderBy(p => p.Price).First();
            var speed = _data.Vehicle(chosen.CarType)?.SpeedKmh ?? 25;
            var table = tables.First(t => t.CarType == chosen.CarType);
            log.Note = $"{metres:0} m, {prices.Count} prices, code {promoStatus}";
            return new CheckPriceAndSaleOffCodeResponseV5
            {
                SaleCodeStatus = promoStatus, Message = promoMessage, ValueSaleOffCode = promo?.Value ?? 0,
                SaleOffValue = promo == null ? null : promo.Type == PromoteType.Percent ? promo.Value + "%" : Money(promo.Value),
                PromoteCompanyIds = promo == null ? null : string.Join(",", promo.CompanyIds),
                Distance = (int)Math.Round(metres), Duration = (int)Math.Round(metres / (speed / 3.6)),
                Polyline = Geo.Encode(r.FromCoordinate, r.ToCoordinate),
                OtherPolyline = hasOther ? Geo.Encode(r.ToCoordinate, r.OtherCoordinate) : null,
                Price = chosen.Price, MaxPrice = chosen.MaxPrice, ChildPrices = prices,
                IsOverDistance = table.MaxKm > 0 && km > table.MaxKm,
                DebtFee = debtFee, WeightFee = WeightFee(orderData, r, chosen.Price),
            };
        }

        /// <summary>V4 = the same answer with the V2 price shape (the V3-only fields dropped).</summary>
        private CheckPriceAndSaleOffCodeResponseV4 CheckPriceV4(CheckPriceAndSaleOffCodeRequestV4 r, CallLog log) =>
            JsonConvert.DeserializeObject<CheckPriceAndSaleOffCodeResponseV4>(JsonConvert.SerializeObject(CheckPrice(r, log)));

        private List<PromotionCodeV4> Promotions(GetPromotionRequest r, CallLog log)
        {
            var account = Require(log, r.UserName, r.Password);
            var offered = _data.Promotions.Where(p => p.Expiry >= DateTime.UtcNow && (p.CompanyIds.Count == 0 || p.CompanyIds.Contains(r.CompanyId)))
                .Select(p => new PromotionCodeV4
                {
                    Name = p.Type == PromoteType.Percent ? $"{p.Value}% off" : $"{Money(p.Value)} off",
                    JsonCode = JsonConvert.SerializeObject(new PromotionCode { Code = p.Code, PromoteType = p.Type }),
                    Money = p.Value, MaxMoney = p.MaxMoney, TimeLimited = 1, IsDisplay = true,
                    TimeEnd = new DateTimeOffset(p.Expiry, TimeSpan.Zero).ToUnixTimeMilliseconds(),
                    TimeUsed = _state.Trips.Values.Count(t => t.Mobile == account.Phone && string.Equals(t.SaleOffCode, p.Code, StringComparison.OrdinalIgnoreCase)),
                    PromoteForCompanyIds = string.Join(",", p.CompanyIds)
                }).ToList();
            log.Note = offered.Count + " codes";
            return offered;
        }

        private (PromotionData, PromotionStatus, string) FindPromotion(string code, int companyId)
        {
            if (string.IsNullOrWhiteSpace(code)) return (null, PromotionStatus.None, null);
            var promo = _data.Promotions.FirstOrDefault(p => string.Equals(p.Code, code.Trim(), StringComparison.OrdinalIgnoreCase));
            if (promo == null) return (null, PromotionStatus.Invalid, "Unknown promo code");
            if (promo.Expiry < DateTime.UtcNow) return (null, PromotionStatus.Expired, "The promo code has expired");
            if (promo.CompanyIds.Count > 0 && !promo.CompanyIds.Contains(companyId))
                return (null, PromotionStatus.Invalid, "The promo code is not valid for this company");
            return (promo, PromotionStatus.Valid, "Promo code applied");
        }

        private static int WeightFee(OrderData data, CheckPriceAndSaleOffCodeRequestV4 r, int price)
        {
            var weight = data?.WeightTypes?.FirstOrDefault(w => w.Id == r.WeightId && r.WeightId > 0);
            var goods = data?.GoodsTypes?.FirstOrDefault(g => g.Id == r.GoodsId && r.GoodsId > 0);
            var fee = weight == null ? 0 : weight.WeightFeeType switch
            {
                WeightFeeType.Percent => price * weight.Surcharge / 100,
                WeightFeeType.ByWeight => (int)(weight.Surcharge * r.Weight),
                _ => weight.Surcharge,
            };
            return fee + (goods?.Surcharge ?? 0);
        }

        private static bool IsSet(LatLng p) => p != null && (p.Lat != 0 || p.Lng != 0);

        private static string Money(int vnd) => vnd.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', '.') + "đ";
    }

    /// <summary>Great-circle distance and the Google encoded-polyline format.</summary>
    public static class Geo
    {
        public static double Metres(LatLng a, LatLng b) => Metres(a.Lat, a.Lng, b.Lat, b.Lng);

        public static double Metres(double lat1, double lng1, double lat2, double lng2)
        {
            const double r = 6371000;
            double Rad(double d) => d * Math.PI / 180;
            var h = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2)
                    + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lng2 - lng1) / 2), 2);
            return 2 * r * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }

        public static string Encode(params LatLng[] points)
        {
            var text = new StringBuilder();
            long lastLat = 0, lastLng = 0;
            foreach (var p in points)
            {
                long lat = (long)Math.Round(p.Lat * 1e5), lng = (long)Math.Round(p.Lng * 1e5);
                Write(text, lat - lastLat);
                Write(text, lng - lastLng);
                (lastLat, lastLng) = (lat, lng);
            }
            return text.ToString();
        }

        private static void Write(StringBuilder text, long delta)
        {
            var value = delta < 0 ? ~(delta << 1) : delta << 1;
            while (value >= 0x20)
            {
                text.Append((char)((0x20 | (value & 0x1f)) + 63));
                value >>= 5;
            }
            text.Append((char)(value + 63));
        }
    }
}
