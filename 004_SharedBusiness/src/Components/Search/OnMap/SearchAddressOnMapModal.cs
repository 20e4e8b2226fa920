namespace Shared.Business.Components.Search.OnMap
{
    /// <summary>The pick on the map that the address search opens as a modal page.</summary>
    public class SearchAddressOnMapModal : SearchAddressOnMapPage
    {
        public SearchAddressOnMapModal(SearchAddressPageParams param) : base(new SearchAddressOnMapModalViewModel(), param)
        {
        }
    }
}
