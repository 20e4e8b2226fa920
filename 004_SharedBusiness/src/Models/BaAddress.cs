using Shared.Connect.Model;

namespace Shared.Business.Models
{
    /// <summary>
    /// An address the customer picks or the app finds: a place name (may be null), the address as
    /// one display line, and its point (degrees; 0,0 = unknown). A search result may carry the
    /// provider's place id (details give its point) or the text that finds it (KindName).
    /// </summary>
    public class BaAddress : Address
    {
        public BaAddress()
        {
        }

        /// <summary>A copy of other; an empty address when other is null.</summary>
        public BaAddress(Address other)
        {
            if (other == null) return;
            Name = other.Name;
            FormattedAddress = other.FormattedAddress;
            Lat = other.Lat;
            Lng = other.Lng;
        }

        public string PlaceId { get; set; }
        public string KindName { get; set; }

        public bool IsOrigin() => Lat == 0 && Lng == 0;

        [Newtonsoft.Json.JsonIgnore]
        public Xamarin.Forms.GoogleMaps.Position Position => new Xamarin.Forms.GoogleMaps.Position(Lat, Lng);
    }
}
