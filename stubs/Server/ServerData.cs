// Stand-in backend: a replacement for the company's server (which can't be had here), for running
// and testing the app here. The read-only tables it works from: plain JSON files under data/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Shared.Connect.Constant;
using Shared.Connect.Http;
using Shared.Connect.Http.ApiHistory;
using Shared.Connect.Http.OrderTrip;

namespace TordeNex.Server
{
    /// <summary>companies.json: one taxi/delivery company and the vehicle types it runs.</summary>
    public sealed class CompanyData
    {
        public int Id;
        public string Name, PrimaryColor, SecondColor;
        public List<int> CarTypes = new List<int>();
    }

    /// <summary>vehicletypes.json: 22 = 2 seats, 23 = 4 seats, 24 = 7 seats, 25 = motorbike; SpeedKmh = average speed in town.</summary>
    public sealed class VehicleTypeData
    {
        public int CarType, Seats;
        public string NameVi, NameEn;
        public double SpeedKmh;
    }

    /// <summary>
    /// prices.json, per company and car type (VND): PriceOpen covers the first DistanceOpen km, then
    /// PriceLevel1 per km from Level1From (= DistanceOpen) to Level1To km, then PriceLevel2 per km
    /// beyond. MaxPrice = price + MaxPercent %; a trip over MaxKm is flagged IsOverDistance.
    /// </summary>
    public sealed class PriceData
    {
        public int CompanyId, CarType, PriceOpen, PriceLevel1, PriceLevel2, MaxPercent;
        public double DistanceOpen, Level1From, Level1To, MaxKm;

        public int PriceFor(double km) => RoundThousand(PriceOpen
            + PriceLevel1 * Math.Clamp(km - Level1From, 0, Level1To - Level1From)
            + PriceLevel2 * Math.Max(0, km - Level1To));

        public static int RoundThousand(double money) => (int)(Math.Round(money / 1000.0) * 1000);
    }

    /// <summary>
    /// promotions.json: a promo code taking Value VND (Money) or Value % capped at MaxMoney (Percent),
    /// for CompanyIds (empty = all) until Expiry.
    /// </summary>
    public sealed class PromotionData
    {
        public string Code;
        public PromoteType Type;
        public int Value, MaxMoney;
        public List<int> CompanyIds = new List<int>();
        public DateTime Expiry;
    }

    /// <summary>orderdata.json: a company's delivery tables, in the API's own shape.</summary>
    public sealed class OrderData : OrderDataSyncResponseV2
    {
        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }
    }

    /// <summary>
    /// cards.json: a member card with its owner and transactions (without TotalMoney: the server
    /// computes the balance after each one from OpeningBalance).
    /// </summary>
    public sealed class CardData
    {
        public string Serial, OwnerPhone, Name;
        public int Point;
        public long OpeningBalance;
        public List<HistoryPaymentCard> Transactions = new List<HistoryPaymentCard>();
    }

    public sealed class ServerData
    {
        public List<CompanyData> Companies;
        public List<VehicleTypeData> VehicleTypes;
        public List<PriceData> Prices;
        public List<PromotionData> Promotions;
        public List<OrderData> OrderData;
        public List<CardData> Cards;
        /// <summary>cars.json: the cars TCP dispatch can catch (TcpApi.cs).</summary>
        public List<CarData> Cars;
        /// <summary>helpers.json: the support topics (links relative to this server).</summary>
        public List<HelperNewResponse> Helpers;
        /// <summary>histories.json: past trips by phone number.</summary>
        public Dictionary<string, List<HistoryParserOrder>> Histories;

        public static ServerData Load(string dir)
        {
            T Read<T>(string file) => JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(dir, file)));
            return new ServerData
            {
                Companies = Read<List<CompanyData>>("companies.json"), VehicleTypes = Read<List<VehicleTypeData>>("vehicletypes.json"),
                Prices = Read<List<PriceData>>("prices.json"), Promotions = Read<List<PromotionData>>("promotions.json"),
                OrderData = Read<List<OrderData>>("orderdata.json"), Cards = Read<List<CardData>>("cards.json"),
                Cars = Read<List<CarData>>("cars.json"), Helpers = Read<List<HelperNewResponse>>("helpers.json"),
                Histories = Read<Dictionary<string, List<HistoryParserOrder>>>("histories.json"),
            };
        }

        public CompanyData Company(int id) => Companies.FirstOrDefault(c => c.Id == id);

        public VehicleTypeData Vehicle(int carType) => VehicleTypes.FirstOrDefault(v => v.CarType == carType);
    }
}
