using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Shared.Business.Config;
using Shared.Business.Models;

namespace Shared.Business.Components.Search.VietMap
{
    /// <summary>
    /// The VietMap provider. Neither its service's address nor a key is in the app's settings, so
    /// it finds no place.
    /// </summary>
    public class VietMapAutoCompleteImpl : IAutoComplete
    {
        public Task<ObservableCollection<BaAddress>> GetPlaceAutocomplete(string searchText, AutoSearchType type, SearchAddressPageParams addressPageParams) =>
            Task.FromResult<ObservableCollection<BaAddress>>(null);

        public Task<BaAddress> GetPlaceDetail(string key, AutoSearchType type) => Task.FromResult<BaAddress>(null);

        public int GetRequestMinLength() => 3;
    }
}
