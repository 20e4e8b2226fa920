using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Shared.Business.Config;
using Shared.Business.Models;

namespace Shared.Business.Components.Search
{
    /// <summary>An address search provider.</summary>
    public interface IAutoComplete
    {
        /// <summary>The places the text may name, near the search's point; null when none.</summary>
        Task<ObservableCollection<BaAddress>> GetPlaceAutocomplete(string searchText, AutoSearchType type, SearchAddressPageParams addressPageParams);

        /// <summary>The place a text names, with its point; null when none.</summary>
        Task<BaAddress> GetPlaceDetail(string key, AutoSearchType type);

        /// <summary>How long the text must be before a search.</summary>
        int GetRequestMinLength();
    }
}
