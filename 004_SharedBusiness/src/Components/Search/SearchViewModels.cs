using System.Collections.Generic;
using System.Windows.Input;
using Shared.Business.Resources;
using Shared.Business.Storage.Bo;
using Shared.Core.MVVM;

namespace Shared.Business.Components.Search
{
    /// <summary>The search page's mode: its title, the box's placeholder, and whether home and work show.</summary>
    public class SearchPageKindViewModel : BindableBase
    {
        private bool _isVisibleFavorite = true;

        public SearchPageKindViewModel(FavoriteSearch favoriteSearch)
        {
            FavoriteSearch = favoriteSearch;
        }

        public FavoriteSearch FavoriteSearch { get; }
        public string Title { get; set; }
        public string PlaceHolder { get; set; }

        public bool IsVisibleFavorite
        {
            get => _isVisibleFavorite;
            set => SetProperty(ref _isVisibleFavorite, value);
        }
    }

    /// <summary>The home or work row: the address shown, and add, edit and remove.</summary>
    public class AddressHistoryViewModel
    {
        public AddressHistory AddressHistory { get; set; }
        public string AddressDisplay { get; set; }
        public ICommand AddCommand { get; set; }
        public ICommand EditCommand { get; set; }
        public ICommand RemoveCommand { get; set; }
    }

    public static class SearchUtils
    {
        /// <summary>The saved places a search can set, with their names.</summary>
        public static readonly Dictionary<FavoriteSearch, FavoriteAddressModel> AddressTypeNameDic = new Dictionary<FavoriteSearch, FavoriteAddressModel>
        {
            [FavoriteSearch.Home] = new FavoriteAddressModel { FavoriteSearch = FavoriteSearch.Home, AddressTypeName = Strings.SearchAddressHome, PlaceHolder = Strings.SSearchAddressHome },
            [FavoriteSearch.Work] = new FavoriteAddressModel { FavoriteSearch = FavoriteSearch.Work, AddressTypeName = Strings.SearchAddressWorking, PlaceHolder = Strings.SSearchAddressWork }
        };
    }
}
