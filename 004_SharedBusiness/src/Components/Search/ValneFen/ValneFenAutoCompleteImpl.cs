/*
 * Implements IAutoComplete over the app's own search service. SearchAddressController, chosen by
 * type, makes the requests, and its items are converted to BaAddress. In both lookups, a false
 * state or empty data gives null.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Shared.Business.Config;
using Shared.Business.Models;
using Shared.Connect.Http;
using Shared.Core.Extender;
using Shared.Core.Log;
using Syncfusion.DataSource.Extensions;

namespace Shared.Business.Components.Search.ValneFen {
    public class ValneFenAutoCompleteImpl : IAutoComplete {
        public async Task<ObservableCollection<BaAddress>> GetPlaceAutocomplete(string searchText, Config.AutoSearchType type, SearchAddressPageParams addressPageParams) {
            // search map
            var response = await SearchAddressController.Get(type).GetSearchAddress(searchText, addressPageParams, type);
            if (response != null && response.State && response.Data != null && response.Data.Count > 0) {
                return response.Data.Select(item => item.ToBaAddress()).ToObservableCollection();
            }

            return null;
        }

        public async Task<BaAddress> GetPlaceDetail(string key, Config.AutoSearchType type) {
            try {
                // search map
                var response = await SearchAddressController.GetBySearchStr(type).GetAddressBySearchStr(key);
                if (response != null && response.State && response.Data != null && response.Data.Count > 0) {
                    // Only the first match is used, and the search key is passed to the conversion
                    // along with it.
                    return response.Data[0].ToBaAddressBySearchStr(key);
                }
            } catch (Exception e) {
                // The whole exception is logged, and the method then falls through to return null.
                Logger.Debug("BACHK_SearchAddress_Error: ", e);
            }
            return null;
        }

        public int GetRequestMinLength() {
            return 3;
        }
    }
}
