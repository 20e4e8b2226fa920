/*
 * Builds a search-list entry from either a stored address-history record or a nearby-place JSON
 * result, and flags which of the two it came from. History entries take the record id, use the
 * formatted address as the name when the stored name is blank, and get a yellow star when the
 * record is a favourite. Nearby entries take their coordinates from the geometry location and show
 * the vicinity text.
 */
using Shared.Business.Components.Search.Google;
using Shared.Business.Resources;
using Shared.Business.Storage.Bo;
using Shared.Business.Utilities;
using Shared.Connect.Model;

namespace Shared.Business.Components.Search
{
    public class AddressPriority : Address
    {
        public AddressPriority(AddressHistory model)
        {
            Id = model.Id;
            Lat = model.AddressLatitude;
            Lng = model.AddressLongitude;
            Name = model.AddressName;
            if (string.IsNullOrWhiteSpace(Name))
            {
                Name = model.FormatAddress;
            }

            // For history entries FormattedAddress holds a relative date string built from the
            // creation date, while FormatAddress keeps the stored address text.
            FormattedAddress = UiUtils.GetDateStringByPast(model.CreateDate);
            FormatAddress = model.FormatAddress;
            IsHistory = true;
            IsFavorite = model.AddressType == (int)Shared.Connect.Http.AddressType.Favourite;
            StarColor = IsFavorite ? Colors.ColorYellowMain : Colors.White;
        }

        public AddressPriority(AddressJson model)
        {
            Lat = model.Geometry.Location.Lat;
            Lng = model.Geometry.Location.Lng;
            Name = model.Name;
            FormattedAddress = model.Vicinity;
            IsNearBy = true;
        }

        public int Id { get; set; }
        public bool IsHistory { get; set; }
        public bool IsNearBy { get; set; }
        public bool IsFavorite { get; set; }
        public string FormatAddress { get; set; }
        public Xamarin.Forms.Color StarColor { get; set; }
    }
}
