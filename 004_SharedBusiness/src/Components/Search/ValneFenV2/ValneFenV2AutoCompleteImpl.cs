/*
 * Implements IAutoComplete against a search service whose URL and API key come from the
 * AutoSearchPnc setting. Autocomplete posts a SearchViewRequest and place detail posts an
 * Add2GeoRequest. Both go to that URL with the key in the header, and each reply's models pass
 * through ConvertBaAddress.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Shared.Business.Config;
using Shared.Business.Models;
using Shared.Connect.BASearch;
using Shared.Core.Extender;
using Shared.Core.Model;
using Syncfusion.DataSource.Extensions;
using HttpHeader = Shared.Connect.BASearch.HttpHeader;

namespace Shared.Business.Components.Search.ValneFenV2 {
    public class ValneFenV2AutoCompleteImpl : IAutoComplete {
        private readonly AutoSearchPnc _autoSearchPnc;
        
        public ValneFenV2AutoCompleteImpl() {
            // The setting is read once here, so a changed setting applies only to instances
            // created afterwards.
            _autoSearchPnc = ConfigParam.GetAutoSearchPnc();
        }
        
        public async Task<ObservableCollection<BaAddress>> GetPlaceAutocomplete(string key, Config.AutoSearchType type, SearchAddressPageParams param) {
            // search map
            var address = param.CurrentAddress;
            // Only a null or origin CurrentAddress falls back to DefaultAddress, and
            // type.IsCurrentLocation is not consulted. When there is no address at all, 0,0 is
            // sent.
            if (address == null || address.IsOrigin()) {
                address = param.DefaultAddress;
            }
            var latLng = new LatLng { Lat = address?.Lat ?? 0, Lng = address?.Lng ?? 0 };
            var request = new HttpRequest<SearchViewRequest, HttpHeader> {
                Headers = new HttpHeader {
                    ApiKey = _autoSearchPnc.Keys
                },
                Body = new SearchViewRequest {
                    Keys     = key,
                    Distance = param.Source == SourceSearch.From ? type.Distance : type.ToDistance,
                    Size     = type.Size,
                    Lat      = latLng.Lat,
                    Lng      = latLng.Lng
                }
            };
            
            var response = await new SearchController().SetUrl(_autoSearchPnc.Url).Post(request);
            // A false Status or no data gives null, not an empty collection.
            if (response == null || !response.Status || response.Data.Empty()) {
                return null;
            }
            
            return response.Data.Select(ConvertBaAddress).ToObservableCollection();
        }

        public async Task<BaAddress> GetPlaceDetail(string key, Config.AutoSearchType type) {
            var request = new HttpRequest<Add2GeoRequest, HttpHeader> {
                Headers = new HttpHeader {
                    ApiKey = _autoSearchPnc.Keys
                },
                Body = new Add2GeoRequest {
                    Keys = key
                }
            };
            
            var response = await new Add2GeoController().SetUrl(_autoSearchPnc.Url).Post(request);
            if (response == null || !response.Status || response.Data.Empty()) {
                return null;
            }

            if (key.Length < GetRequestMinLength()) {
                return null;
            }

            // The first returned model is taken as the match.
            return ConvertBaAddress(response.Data.FirstOrDefault());
        }

        public int GetRequestMinLength() {
            // A value of 0 means this provider sets no minimum search length.
            return 0;
        }

        private BaAddress ConvertBaAddress(SearchAddressModel model) {
            var coords = model.GetFirstCoords();
            // This takes the model's first coordinate pair and narrows it to float, and Searchstr
            // is kept as KindName.
            return new BaAddress {
                Lat = (float)coords.Lat,
                Lng = (float)coords.Lng,
                Name = model.Name,
                FormattedAddress = model.Address,
                KindName = model.Searchstr
            };
        }
    }
}
