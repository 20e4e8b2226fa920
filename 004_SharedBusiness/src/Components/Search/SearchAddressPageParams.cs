using System;
using Shared.Business.Models;
using Shared.Connect.Model;

namespace Shared.Business.Components.Search
{
    /// <summary>
    /// What an address search is for: which address (Source), the place it starts from
    /// (CurrentAddress, else DefaultAddress), the text it starts with, the saved-place mode, how it
    /// closes (Back) and who gets the address picked (HandleAddress, with the text typed).
    /// </summary>
    public class SearchAddressPageParams
    {
        public SourceSearch Source { get; set; }
        public BaAddress CurrentAddress { get; set; }
        public BaAddress DefaultAddress { get; set; }
        public string SearchText { get; set; }
        public FavoriteSearch FavoriteSearch { get; set; }
        public Action Back { get; set; }
        public Action<Address, string> HandleAddress { get; set; }
    }

    /// <summary>The address searched: the pickup or the destination.</summary>
    public enum SourceSearch
    {
        From,
        To
    }

    /// <summary>Which saved place the search sets, if any.</summary>
    public enum FavoriteSearch
    {
        None,
        Home,
        Work,
        Cancel
    }
}
