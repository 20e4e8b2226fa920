/*
 * Holds one favourite address entry for search screens: its history record, type name, favourite
 * search data and placeholder.
 */
using Shared.Business.Storage.Bo;

namespace Shared.Business.Components.Search
{
    public class FavoriteAddressModel
    {
        public AddressHistory AddressHistory { get; set; }
        public string AddressTypeName { get; set; }
        public FavoriteSearch FavoriteSearch { get; set; }
        public string PlaceHolder { get; set; }
    }
}
