using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http
{
    /// <summary>Reverse geocoding: the address at (or nearest to) a point.</summary>
    public class GetAddressController : Core.HttpAction<BaGeocodingRequest, BaAddressSerialize>
    {
    }

    public class BaGeocodingRequest
    {
        [PropertyIndex(Index = 0)]
        public float Lat { get; set; }
        [PropertyIndex(Index = 1)]
        public float Lng { get; set; }
    }

    /// <summary>
    /// The parts of the address found, each null or empty when unknown (all of them when no address
    /// is known near the point): Name = the place's name, then house number, street, ward,
    /// district and city.
    /// </summary>
    public class BaAddressSerialize
    {
        [PropertyIndex(Index = 0)]
        public string Name { get; set; }
        [PropertyIndex(Index = 1)]
        public string HouseNumber { get; set; }
        [PropertyIndex(Index = 2)]
        public string Street { get; set; }
        [PropertyIndex(Index = 3)]
        public string Ward { get; set; }
        [PropertyIndex(Index = 4)]
        public string District { get; set; }
        [PropertyIndex(Index = 5)]
        public string City { get; set; }
    }
}
