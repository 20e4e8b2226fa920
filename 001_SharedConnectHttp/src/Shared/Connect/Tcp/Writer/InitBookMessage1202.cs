/*
 * Describes the outgoing booking message, which reports itself as BaMessageType.InitBook. It
 * derives from AbstractSentMessage and adds only data: twenty-eight indexed properties numbered 0
 * through 27 with no gaps. These mix scalars, nested Address and NewOrderTrip objects, and lists
 * of strings, company ids and vehicle price rows.
 */
using System;
using System.IO;
using System.Net.Sockets;
using Newtonsoft.Json;
using Shared.Connect.Constant;
using Shared.Connect.Model;
using System.Collections.Generic;
using Shared.Core;
using Shared.Connect.Http.OrderTrip;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Tcp.Writer
{
    public class InitBookMessage1202 : AbstractSentMessage
    {
        [PropertyIndex(Index = 0)]
        public int CompanyKey { get; set; }

        [PropertyIndex(Index = 1)]
        public long CaughtTime { get; set; }

        [PropertyIndex(Index = 2)]
        public Address FromAddress { get; set; }

        [PropertyIndex(Index = 3)]
        public Address ToAddress { get; set; }

        /// <summary>
        /// Lat and Lng are floats here, while GetMultiTripStatusRequest in this document holds its
        /// coordinates as doubles.
        /// </summary>
        [PropertyIndex(Index = 4)]
        public float Lat { get; set; }

        [PropertyIndex(Index = 5)]
        public float Lng { get; set; }

        [PropertyIndex(Index = 6)]
        public string Phone { get; set; }

        [PropertyIndex(Index = 7)]
        public byte CountCar { get; set; }

        [PropertyIndex(Index = 8)]
        public int CarType { get; set; }

        [PropertyIndex(Index = 9)]
        public byte RouteType { get; set; }

        [PropertyIndex(Index = 10)]
        public byte Priority { get; set; }

        [PropertyIndex(Index = 11)]
        public bool IsReceivedCall { get; set; }

        [PropertyIndex(Index = 12)]
        public string Comment { get; set; }

        [PropertyIndex(Index = 13)]
        public string Promotion { get; set; }

        [PropertyIndex(Index = 14)]
        public List<string> VehiclePlates { get; set; }

        [PropertyIndex(Index = 15)]
        public int RouteId { get; set; }

        [PropertyIndex(Index = 16)]
        public byte SearchOption { get; set; }

        /// <summary>
        /// FavComp and BlockComp are separate int lists, and nothing in this class keeps an id out
        /// of both.
        /// </summary>
        [PropertyIndex(Index = 17)]
        public List<int> FavComp { get; set; }

        [PropertyIndex(Index = 18)]
        public List<int> BlockComp { get; set; }

        [PropertyIndex(Index = 19)]
        public string OldBookId { get; set; }

        [PropertyIndex(Index = 20)]
        public float Distance { get; set; }

        [PropertyIndex(Index = 21)]
        public byte BookTripType { get; set; }

        /// <summary>
        /// Two price lists travel side by side. ChildPrices at 22 holds VehicleWithPrice rows, and
        /// ChildPricesV3 at 26 holds VehicleWithPriceV3 rows, whose own properties carry indices 0
        /// to 15.
        /// </summary>
        [PropertyIndex(Index = 22)]
        public List<VehicleWithPrice> ChildPrices { get; set; }

        [PropertyIndex(Index = 23)]
        public Address ToAddress2 { get; set; }

        [PropertyIndex(Index = 24)]
        public bool IsOrderTrip { get; set; }

        [PropertyIndex(Index = 25)]
        public NewOrderTrip NewOrderTrip { get; set; }

        [PropertyIndex(Index = 26)]
        public List<VehicleWithPriceV3> ChildPricesV3 { get; set; }

        [PropertyIndex(Index = 27)]
        public List<string> RequiredPlates { get; set; }
        /// <summary>
        /// This override is the class's only behaviour; the message kind comes from it, not from
        /// any property value.
        /// </summary>
        public override BaMessageType GetMessageType()
        {
            return BaMessageType.InitBook;
        }
    }
	
}
