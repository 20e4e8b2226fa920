using System.Collections.Generic;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http
{
    /// <summary>
    /// The backend's ValneFen address search (binary; SearchAddressController in Shared.Business):
    /// SearchAddress gives the places whose address holds Keys, nearest (Lat, Lng) first (at most
    /// Size); SearchAddressBySearchStr gives the places a place's search text names.
    /// </summary>
    public class SearchAddressRequest
    {
        [PropertyIndex(Index = 0)]
        public string Keys { get; set; }
        [PropertyIndex(Index = 1)]
        public float Lat { get; set; }
        [PropertyIndex(Index = 2)]
        public float Lng { get; set; }
        [PropertyIndex(Index = 3)]
        public int Size { get; set; }
    }

    public class SearchAddressResponse
    {
        [PropertyIndex(Index = 0)]
        public bool State { get; set; }
        [PropertyIndex(Index = 1)]
        public List<SearchAddressItem> Data { get; set; }
    }

    /// <summary>A place found: its name, address, point, and the text that finds it again.</summary>
    public class SearchAddressItem
    {
        [PropertyIndex(Index = 0)]
        public string Name { get; set; }
        [PropertyIndex(Index = 1)]
        public string Address { get; set; }
        [PropertyIndex(Index = 2)]
        public string Searchstr { get; set; }
        [PropertyIndex(Index = 3)]
        public float Lat { get; set; }
        [PropertyIndex(Index = 4)]
        public float Lng { get; set; }
    }
}
