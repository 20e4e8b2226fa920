/*
 * Provides the Google-backed IAutoComplete. It picks a reference point, asks the autocomplete
 * endpoint for predictions and maps at most type.Size of them to BaAddress items. Those items
 * carry a place id and zero coordinates.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Shared.Business.Components.Search;
using Shared.Business.Models;
using Shared.Core.Log;
using Syncfusion.DataSource.Extensions;
using System.Collections.ObjectModel;

namespace Shared.Business.Components.Search.Google {
    public class GoogleAutoCompleteImpl : IAutoComplete  {
        public async Task<ObservableCollection<BaAddress>> GetPlaceAutocomplete(string searchText, Config.AutoSearchType type, SearchAddressPageParams addressPageParams) {
            try {
                var req         = new GoogleAutoCompleteController();
                // IsCurrentLocation picks which of the page's two addresses biases the search.
                // When that one is null or at the origin, the other is used, and if both are null
                // 0,0 is passed.
                var coords      = type.IsCurrentLocation ? addressPageParams.CurrentAddress : addressPageParams.DefaultAddress;
                if (coords == null || coords.IsOrigin()) {
                    coords = type.IsCurrentLocation ? addressPageParams.DefaultAddress : addressPageParams.CurrentAddress;
                }
                var url         = req.GetUrlAutoComplete(coords?.Lat ?? 0, coords?.Lng ?? 0, type.KeyGoogle, searchText, type);
                var response    = await req.Get(url);
                // When there are no predictions the method returns null, not an empty collection.
                if (response?.Predictions == null || response.Predictions.Count == 0) {
                    return null;
                }

                var addressDetailList = new List<BaAddress>();
                var index             = 0;
                foreach (var item in response.Predictions) {
                    // index counts before the check. With Size 5, the sixth prediction stops the
                    // loop and five items are returned. With Size 0, the result is an empty
                    // collection.
                    index++;
                    if (index > type.Size) {
                        return addressDetailList.ToObservableCollection();
                    }
                    addressDetailList.Add(new BaAddress {
                        PlaceId     = item.PlaceId,
                        Name        = item.StructuredFormatting.Name,
                        Lat         = 0,
                        Lng         = 0,
                        FormattedAddress = item.FormattedAddress
                    });
                }

                return addressDetailList.ToObservableCollection();
            } catch (Exception e) {
                Logger.Debug("BACHK_SearchAddress_Error: ", e.Message);
                return null;
            }
        }

        public async Task<BaAddress> GetPlaceDetail(string key, Config.AutoSearchType type) {
            return null;
        }

        public int GetRequestMinLength() {
            // This is the minimum search text length for this provider.
            return 3;
        }
    }
}
