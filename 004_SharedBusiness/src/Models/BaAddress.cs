namespace Shared.Business.Models
{
    /// <summary>
    /// An address the customer picks or the app finds: a place name (may be null), the address as
    /// one display line, and its point (degrees; 0,0 = unknown).
    /// </summary>
    public class BaAddress
    {
        public BaAddress()
        {
        }

        /// <summary>A copy of other; an empty address when other is null.</summary>
        public BaAddress(BaAddress other)
        {
            if (other == null) return;
            Name = other.Name;
            FormattedAddress = other.FormattedAddress;
            Lat = other.Lat;
            Lng = other.Lng;
        }

        public string Name { get; set; }
        public string FormattedAddress { get; set; }
        public float Lat { get; set; }
        public float Lng { get; set; }
    }
}
