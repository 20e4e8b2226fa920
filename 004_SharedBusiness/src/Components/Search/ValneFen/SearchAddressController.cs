/*
 * Wraps the backend address search. One path searches near a point with a result size taken from
 * the search type. The other is a controller switched to the SearchAddressBySearchStr method,
 * which sends only the key. The extension methods turn result items into BaAddress values for the
 * search pages.
 */
using System.Threading.Tasks;
using Shared.Business.Components.Search;
using Shared.Business.Config;
using Shared.Business.Models;

namespace Shared.Connect.Http
{
    /// <summary>The backend's ValneFen address search (its calls: SearchAddress.cs in Shared.Connect).</summary>
    public class SearchAddressController : Core.HttpAction<SearchAddressRequest, SearchAddressResponse>
    {
        public static SearchAddressController Get(AutoSearchType type) => new SearchAddressController();

        public static SearchAddressController GetBySearchStr(AutoSearchType type)
        {
            var controller = new SearchAddressController();
            // This controller differs from Get only by this method name; GetAddressBySearchStr
            // then sends just the key, with no point or size.
            controller.SetMethodName("SearchAddressBySearchStr");
            return controller;
        }

        /// <summary>Searches around the current address, else the default one (else no point).</summary>
        public Task<SearchAddressResponse> GetSearchAddress(string searchText, SearchAddressPageParams param, AutoSearchType type)
        {
            // The default address is used when there is no current address or it is the origin.
            // With neither address, Lat and Lng go out as 0.
            var point = param?.CurrentAddress == null || param.CurrentAddress.IsOrigin() ? param?.DefaultAddress : param.CurrentAddress;
            return Post(new SearchAddressRequest { Keys = searchText, Lat = point?.Lat ?? 0, Lng = point?.Lng ?? 0, Size = type.Size });
        }

        public Task<SearchAddressResponse> GetAddressBySearchStr(string key) => Post(new SearchAddressRequest { Keys = key });
    }

    public static class SearchAddressItemExtender
    {
        /// <summary>
        /// KindName carries the item's Searchstr, whereas ToBaAddressBySearchStr puts the searched
        /// key there instead.
        /// </summary>
        public static BaAddress ToBaAddress(this SearchAddressItem item) =>
            new BaAddress { Name = item.Name, FormattedAddress = item.Address, Lat = item.Lat, Lng = item.Lng, KindName = item.Searchstr };

        /// <summary>The place found for the search text key (which stays its search text).</summary>
        public static BaAddress ToBaAddressBySearchStr(this SearchAddressItem item, string key) =>
            new BaAddress { Name = item.Name, FormattedAddress = item.Address, Lat = item.Lat, Lng = item.Lng, KindName = key };
    }
}
