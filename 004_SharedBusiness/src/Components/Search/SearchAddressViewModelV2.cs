/*
 * Drives an address search screen. Typed text of three or more characters goes to an autocomplete
 * service picked from config, and the results are cached per trimmed query. A tapped result, a
 * favourite, a nearby row or a map pick is handed back to the caller through Param.HandleAddress.
 * Alongside this, one shared UpsertCustAddressCRequest keeps the user's saved home, work and
 * favourite addresses in sync: each handler sets its action, Id and address fields, then
 * CustAddress sends it and rebuilds the three views from the reply. ViewKind decides whether a
 * picked address is saved as a favourite or as home or work. UpdateParam has to run before
 * OnCreateView, because both the first search and ViewKind depend on Param.
 */
using Shared.Business.Components.Search.ValneFen;
using Shared.Business.Components.Search.Google;
using Shared.Business.Components.Search.OnMap;
using Shared.Business.Config;
using Shared.Business.Models;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Core.Constant;
using Shared.Core.Dialog;
using Shared.Core.Extender;
using Shared.Core.Log;
using Shared.Core.MVVM;
using Shared.Connect.Http;
using Shared.Connect.Model;
using Syncfusion.ListView.XForms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace Shared.Business.Components.Search
{
    public class SearchAddressViewModelV2 : BaseViewModel
    {
        private ObservableCollection<BaAddress> _addressDatas;
        private ObservableCollection<AddressPriority> _addressHistory;
        private ObservableCollection<AddressPriority> _addressNearBy = new ObservableCollection<AddressPriority>();
        private string _searchText;
        private bool _visibilitySearchIcon = true;
        private bool _visibilityListView;
        private bool _visibleHistoryAndNearBy;
        private bool _isRefreshListView;
        /// <summary>
        /// Search results keyed by trimmed query text, so returning to a query already seen (for
        /// example deleting back to "Main") shows the stored list without a new request.
        /// OnDeleteSearchAddress is the only place it is cleared.
        /// </summary>
        private readonly Dictionary<string, ObservableCollection<BaAddress>> _addressCaches;
        private readonly AutoSearchType _autoSearchType;
        /// <summary>
        /// Chosen once in the constructor: the Google implementation when the configured state is
        /// GoogleMaps, the other implementation for any other value.
        /// </summary>
        private readonly IAutoComplete _autoCompleteProcess;
        private int _heightHistoryList;
        private int _heightNearByList;
        private AddressHistoryViewModel _homeAddressHistory;
        private readonly IEnumerable<Storage.Bo.AddressHistory> _addressHistories;
        private AddressHistoryViewModel _workAddressHistory;
        private AddressHistoryViewModel _favouriteAddressHistory;
        private SearchPageKindViewModel _viewKind;

        /// <summary>
        /// One mutable request shared by every handler. Each handler overwrites only some fields
        /// and CustAddress sends the object as it stands, so fields a handler doesn't set keep the
        /// values from earlier calls.
        /// </summary>
        public UpsertCustAddressCRequest _upsertCustAddressRequest;

        public ICommand TextChangeCommand { get; set; }

        public DelegateCommand BackCommand { get; set; }

        public DelegateCommand SelectGymAddressCommand { get; set; }

        public DelegateCommand<AddressPriority> TapStarCommand { get; set; }
        public DelegateCommand<AddressPriority> TapRemoveCommand { get; set; }
        public DelegateCommand<object> ItemTapCommand { get; set; }
        public DelegateCommand<object> TapHistoryAndNearByCommand { get; set; }

        /// <summary>
        /// Set by UpdateParam and readable only inside the class. OnCreateView, OnBack and the
        /// selection handlers dereference it with no null check.
        /// </summary>
        public SearchAddressPageParams Param { private get; set; }

        public bool VisibilityListView
        {
            get => _visibilityListView;
            set => SetProperty(ref _visibilityListView, value);
        }

        public bool VisibleHistoryAndNearBy
        {
            get => _visibleHistoryAndNearBy;
            set => SetProperty(ref _visibleHistoryAndNearBy, value);
        }

        public bool IsRefreshListView
        {
            get => _isRefreshListView;
            set => SetProperty(ref _isRefreshListView, value);
        }

        public bool VisibilitySearchIcon
        {
            get => _visibilitySearchIcon;
            set => SetProperty(ref _visibilitySearchIcon, value);
        }

        public string SearchText
        {
            get => _searchText;
            set => SetProperty(ref _searchText, value);
        }

        public ObservableCollection<BaAddress> AddressDatas
        {
            // While the field is unset, each read returns a new empty collection that is not
            // stored, so items added to it are lost; assign a collection through the setter first.
            get => _addressDatas ?? new ObservableCollection<BaAddress>();
            set => SetProperty(ref _addressDatas, value);
        }

        public ObservableCollection<AddressPriority> AddressHistoryPriority
        {
            get => _addressHistory ?? new ObservableCollection<AddressPriority>();
            set => SetProperty(ref _addressHistory, value);
        }

        public ObservableCollection<AddressPriority> AddressNearBy
        {
            get => _addressNearBy ?? new ObservableCollection<AddressPriority>();
            set => SetProperty(ref _addressNearBy, value);
        }

        public AddressHistoryViewModel HomeAddressHistory
        {
            get => _homeAddressHistory;
            set => SetProperty(ref _homeAddressHistory, value);
        }

        public AddressHistoryViewModel WorkAddressHistory
        {
            get => _workAddressHistory;
            set => SetProperty(ref _workAddressHistory, value);
        }

        public int HeightHistoryList
        {
            get => _heightHistoryList;
            set => SetProperty(ref _heightHistoryList, value);
        }

        public int HeightNearByList
        {
            get => _heightNearByList;
            set => SetProperty(ref _heightNearByList, value);
        }

        public SearchPageKindViewModel ViewKind
        {
            get => _viewKind;
            set => SetProperty(ref _viewKind, value);
        }

        public ViewViewModel DeleteAddressViewModel { get; set; }

        public SearchAddressViewModelV2()
        {
            _addressCaches = new Dictionary<string, ObservableCollection<BaAddress>>();
            TextChangeCommand = new Command<string>(OnTextChange);
            // The delete button starts hidden; OnTextChange shows it once the box holds non-blank
            // text.
            DeleteAddressViewModel = new ViewViewModel(OnDeleteSearchAddress, 500) { IsVisible = false };
            BackCommand = new DelegateCommand(OnBack);
            SelectGymAddressCommand = new DelegateCommand(SelectGymAddress);
            ItemTapCommand = new DelegateCommand<object>(OnSelectedAddress);
            TapHistoryAndNearByCommand = new DelegateCommand<object>(OnSelectedHistoryAndNearBy);
            TapStarCommand = new DelegateCommand<AddressPriority>(OnChangeFavoriteAddressHistory);
            TapRemoveCommand = new DelegateCommand<AddressPriority>(OnRemoveAddressHistory);
            //Phan tu dong hoa autoComplete
            _autoSearchType = ConfigParam.GetAutoSearchType();
            if (_autoSearchType.State == SearchAutoCompleteType.GoogleMaps)
            {
                _autoCompleteProcess = new GoogleAutoCompleteImpl();
            }
            else
            {
                _autoCompleteProcess = new ValneFenAutoCompleteImpl();
            }

            if ((AddressHistoryPriority != null && AddressHistoryPriority.Count > 0) ||
            (AddressNearBy != null && AddressNearBy.Count > 0))
            {
                VisibleHistoryAndNearBy = true;
            }

            // Starts as a Read. The first CustAddress call, from OnCreateView, sends this unless a
            // handler has already changed it. Mobile and Name are set only here and stay on the
            // object for later sends.
            _upsertCustAddressRequest = new UpsertCustAddressCRequest
            {
                ActionCommandType= ActionCommandType.Read,
                Mobile = SessionStore.User.Phone,
                Name = SessionStore.User.Name,
            };

        }

        public void UpdateParam(SearchAddressPageParams pageParams)
        {
            Param = pageParams;
            // ViewKind must exist before OnTextChange runs, because OnTextChange writes
            // ViewKind.IsVisibleFavorite.
            ShowSearchPageKindViewModel();
        }

        private void ShowSearchPageKindViewModel()
        {
            // Returns to plain search mode (FavoriteSearch.None). The title and placeholder depend
            // on whether Source is From or anything else.
            ViewKind = new SearchPageKindViewModel(FavoriteSearch.None)
            {

                Title = Param.Source == SourceSearch.From ? Strings.BookAddressFrom : Strings.BookAddressTo,
                PlaceHolder = Param.Source == SourceSearch.From ? Strings.SSearchFromTitle : Strings.SSearchToTitle

            };
        }

        private void ShowHomeAddressPage(CustAddressItem address = null)
        {
            // Prepares the request without sending it. Editing a home with Id 12 gives Update/12,
            // while adding (null) gives Insert/0. Home mode then makes InsertFavorite save the
            // next pick as the home address.
            _upsertCustAddressRequest.Id = address?.Id ?? 0;
            _upsertCustAddressRequest.ActionCommandType = address != null ? ActionCommandType.Update : ActionCommandType.Insert;

            ViewKind = new SearchPageKindViewModel(FavoriteSearch.Home)
            {
                Title = Strings.SearchAddressHome,
                PlaceHolder = Strings.SSearchAddressHome
            };
        }
        private void DeleteAddress(CustAddressItem address)
        {
            // Unlike the edit entry points, this sends at once. Only Id and the action change, so
            // the address fields still hold whatever the previous request carried.
            _upsertCustAddressRequest.Id = address?.Id ?? 0;
            _upsertCustAddressRequest.ActionCommandType = ActionCommandType.Delete;
            CustAddress();
        }
        private void ShowWorkAddressPage(CustAddressItem address = null)
        {
            _upsertCustAddressRequest.Id = address?.Id ?? 0;
            _upsertCustAddressRequest.ActionCommandType = address != null ? ActionCommandType.Update : ActionCommandType.Insert;
            ViewKind = new SearchPageKindViewModel(FavoriteSearch.Work)
            {
                Title = Strings.SearchAddressWorking,
                PlaceHolder = Strings.SSearchAddressWork
            };
        }

        public override void OnCreateView()
        {
            base.OnCreateView();
            // Replays the caller's starting text through the same path as typing, so a prefilled
            // query of three or more characters searches straight away.
            SearchText = Param.SearchText;
            OnTextChange(SearchText);
            CustAddress();
        }

        public async Task CustAddress()
        {
            // Sends the shared request in whatever state the caller left it, and no caller awaits
            // it. The error handler is empty, so a failed send leaves the home, work and favourite
            // views as they were.
            await new UpsertCustAddressController()
                .OnSubscribe(_upsertCustAddressRequest)
                .OnError((e, r) =>
                {
                })
                .OnComplete(s =>
                {
                    var custAddresses = s.CustAddresses;
                    // Home and work each show the last matching entry in the reply. With no match,
                    // a new empty CustAddressItem stands in, and the row shows SearchAddAddress
                    // when its Address is empty.
                    var homeAddresses = custAddresses.Where(x => x.AddressType == AddressType.Home).ToList();
                    var workAddresses = custAddresses.Where(x => x.AddressType == AddressType.Work).ToList();
                    // Favourites are listed in ascending Sort order, which the star command relies
                    // on when it sets Sort to 0.
                    var favouriteAddresses = custAddresses.Where(x => x.AddressType == AddressType.Favourite).OrderBy(x => x.Sort).ToList();

                     CustAddressItem homeAddress = new CustAddressItem();
                    CustAddressItem workAddress = new CustAddressItem();

                    if (homeAddresses.Count > 0)
                    {
                        homeAddress = homeAddresses.LastOrDefault();
                    }

                    // The edit and remove lambdas capture this reply's item, so they act on the Id
                    // it had when this reply arrived until the next reply rebuilds them.
                    HomeAddressHistory = new AddressHistoryViewModel
                    {
                        AddressDisplay = (homeAddress != null && !string.IsNullOrEmpty(homeAddress.Address)) ? homeAddress.Address : Strings.SearchAddAddress,
                        AddCommand = new DelegateCommand(AddHomeAddress),
                        EditCommand = new DelegateCommand(() => ShowHomeAddressPage(homeAddress)),
                        RemoveCommand = new DelegateCommand(() => DeleteAddress(homeAddress))
                    };

                    if (workAddresses.Count > 0)
                    {
                        workAddress = workAddresses.LastOrDefault();
                    }

                    WorkAddressHistory = new AddressHistoryViewModel
                    {
                        AddressDisplay = (workAddress != null && !string.IsNullOrEmpty(workAddress.Address)) ? workAddress.Address : Strings.SearchAddAddress,
                        AddCommand = new DelegateCommand(AddWorkAddress),
                        EditCommand = new DelegateCommand(() => ShowWorkAddressPage(workAddress)),
                        RemoveCommand = new DelegateCommand(() => DeleteAddress(workAddress))
                    };

                    // The list is replaced rather than cleared, which raises a change for the
                    // bound list. When there are no favourites it stays empty and its height is
                    // 0; the visibility flag keeps its old value, as the nearby list shares it.
                    AddressHistoryPriority = new ObservableCollection<AddressPriority>();

                    if (favouriteAddresses.Count > 0)
                    {
                        VisibleHistoryAndNearBy = true;
                        foreach (var item in favouriteAddresses)
                        {
                            var addressHistoryData = new Storage.Bo.AddressHistory
                            {
                                Id = item.Id,
                                AddressLatitude = item.Lat,
                                AddressLongitude = item.Lng,
                                AddressName = item.AddressName,
                                AddressType = (int)item.AddressType,
                                FormatAddress = item.Address,
                            };

                            AddressHistoryPriority.Add(new AddressPriority(addressHistoryData));
                        }

                        // Each row is given 60 units of height, so three favourites make the list
                        // 180 high.
                        HeightHistoryList = AddressHistoryPriority.Count * 60;
                    }
                    else
                    {
                        HeightHistoryList = 0;
                    }

                });
        }


        private void OnTextChange(string text)
        {
            // A blank box returns to the home, work and favourites view and hides the results. It
            // doesn't clear AddressDatas or the cache.
            if (string.IsNullOrWhiteSpace(text))
            {
                DeleteAddressViewModel.IsVisible = false;
                VisibilitySearchIcon = true;
                VisibilityListView = false;
                VisibleHistoryAndNearBy = true;
                ViewKind.IsVisibleFavorite = true;
                return;
            }

            // Trimming makes "Main " and "Main" share one cache entry and one request.
            text = text.Trim();
            VisibilitySearchIcon = false;
            DeleteAddressViewModel.IsVisible = true;
            // With fewer than three characters, for example "ab", the delete button appears but no
            // search starts and the previous results stay on screen.
            if (text.Length < 3) return;

            if (_addressCaches.TryGetValue(text, out var items))
            {
                VisibleHistoryAndNearBy = false;
                ViewKind.IsVisibleFavorite = false;
                VisibilityListView = true;
                AddressDatas = items;
                return;
            }

            // Not awaited: SearchAddress is async void, so several searches can overlap while the
            // user keeps typing.
            SearchAddress(text);
        }

        private void OnDeleteSearchAddress()
        {
            // Clearing the cache forces fresh requests. ShowSearchPageKindViewModel also leaves
            // any home or work edit mode, so later picks are saved as favourites again.
            _addressCaches.Clear();
            ShowSearchPageKindViewModel();
            SearchText = string.Empty;
        }

        private void OnBack()
        {
            Param.Back?.Invoke();
        }

        private void SelectGymAddress()
        {
            // Opens the map picker as a modal. Its copied params carry the current FavoriteSearch,
            // and its callbacks decide what the pick is saved as.
            PageMap.Navigation.PushModalAsync(new SearchAddressOnMapModal(new SearchAddressPageParams
            {
                CurrentAddress = Param.CurrentAddress,
                DefaultAddress = Param.DefaultAddress,
                Source = Param.Source,
                FavoriteSearch = ViewKind.FavoriteSearch,
                Back = () =>
                {
                    // Closes the map page and then pops the modal, returning to this search page.
                    PageMap.Back();
                    PageMap.Navigation.PopModalAsync();
                },
                HandleAddress = (address, textSearch) =>
                {
                    // Favourite must be set before InsertFavorite, because in plain mode
                    // InsertFavorite keeps the request's current type. Without it, a pick would
                    // reuse whatever type the previous request had.
                    _upsertCustAddressRequest.AddressType = AddressType.Favourite;
                    // A home or work being edited keeps the Update (and Id) its edit set.
                    if (ViewKind.FavoriteSearch == FavoriteSearch.None) _upsertCustAddressRequest.ActionCommandType = ActionCommandType.Insert;
                    InsertFavorite(address);
                    // Passes this page's SearchText to the caller rather than the modal's
                    // textSearch argument.
                    Param.HandleAddress?.Invoke(address, SearchText);
                }
            }));
        }

        private async void OnSelectedAddress(object obj)
        {
            // Only record rows count; taps on any other item type of the list are ignored.
            if (!(obj is ItemTappedEventArgs itemTappedEvent) || itemTappedEvent.ItemType != ItemType.Record)
            {
                return;
            }
            
            if (!(itemTappedEvent.ItemData is BaAddress address))
            {
                return;
            }

            // An item with a PlaceId is resolved to a located address first. When that lookup
            // returns null, a toast is shown and nothing is saved or returned.
            if (!string.IsNullOrEmpty(address.PlaceId))
            {
                await WaitCircle.Show();
                address = await new GoogleAutoCompleteController().GetLocationByPlaceId(address.PlaceId, _autoSearchType);
                await WaitCircle.Dismiss();

                if (address == null)
                {
                    Toast.Show(Strings.AddressNotLocation, ToastDuration.Short);
                    return;
                }
            }
            else if (!string.IsNullOrEmpty(address.KindName))
            {
                await WaitCircle.Show();
                var addressBySearchStr = await _autoCompleteProcess.GetPlaceDetail(address.KindName, _autoSearchType);
                await WaitCircle.Dismiss();

                // For the KindName path a null lookup is not an error: the tapped item is used as
                // it is.
                if (addressBySearchStr != null)
                {
                    address = addressBySearchStr;
                }
            }
            _upsertCustAddressRequest.AddressType = AddressType.Favourite;
            // A home or work being edited keeps the Update (and Id) its edit set.
            if (ViewKind.FavoriteSearch == FavoriteSearch.None) _upsertCustAddressRequest.ActionCommandType = ActionCommandType.Insert;
            // The save starts without being awaited, then the page goes back, then the caller gets
            // the address. The caller's handler may therefore run before the server reply rebuilds
            // the lists.
            InsertFavorite(address);
            OnBack();
            Param.HandleAddress?.Invoke(address, SearchText);
        }

        private void OnSelectedHistoryAndNearBy(object obj)
        {
            if (!(obj is ItemTappedEventArgs itemTappedEvent) || itemTappedEvent.ItemType != ItemType.Record)
            {
                return;
            }

            if (!(itemTappedEvent.ItemData is AddressPriority data))
            {
                return;
            }

            // History rows keep their text in FormatAddress and nearby rows in FormattedAddress,
            // so IsHistory picks the field to copy.
            var address = new Shared.Connect.Model.Address
            {
                Lat = data.Lat,
                Lng = data.Lng,
                Name = data.Name,
                FormattedAddress = data.IsHistory ? data.FormatAddress : data.FormattedAddress
            };
            _upsertCustAddressRequest.AddressType = AddressType.Favourite;
            // A home or work being edited keeps the Update (and Id) its edit set.
            if (ViewKind.FavoriteSearch == FavoriteSearch.None) _upsertCustAddressRequest.ActionCommandType = ActionCommandType.Insert;
            InsertFavorite(address);
            OnBack();
            Param.HandleAddress?.Invoke(address, SearchText);
        }

        private void OnChangeFavoriteAddressHistory(AddressPriority data)
        {
            // Star tap: rewrites the favourite with its own Id and current data as an Update.
            // Because the list is ordered by ascending Sort, a Sort of 0 places it no later than
            // any entry with a higher Sort.
            _upsertCustAddressRequest.ActionCommandType = ActionCommandType.Update;
            _upsertCustAddressRequest.Id = data.Id;
            _upsertCustAddressRequest.Sort = 0;
            _upsertCustAddressRequest.Address = data.FormatAddress;
            _upsertCustAddressRequest.Lat = data.Lat;
            _upsertCustAddressRequest.Lng = data.Lng;
            _upsertCustAddressRequest.AddressName = data.Name;
            _upsertCustAddressRequest.AddressType = AddressType.Favourite;
            CustAddress();
        }
        private void OnRemoveAddressHistory(AddressPriority data)
        {
            // Only the action and Id are set; the address fields keep their previous values.
            _upsertCustAddressRequest.ActionCommandType = ActionCommandType.Delete;
            _upsertCustAddressRequest.Id = data.Id;
            CustAddress();
        }

        private async void SearchAddress(string text)
        {
            try
            {
                // Param goes to the autocomplete implementation with the query, so page settings
                // can shape the search.
                var itemsSource = await _autoCompleteProcess.GetPlaceAutocomplete(text, _autoSearchType, Param);
                // A reply for text that is no longer in the box (typed on or cleared) is dropped.
                if (itemsSource != null && text == SearchText?.Trim())
                {
                    AddressDatas = itemsSource;
                    // Only replies that are still current reach the cache, so a later return to
                    // that query reuses them.
                    _addressCaches.Put(text, AddressDatas);
                    VisibleHistoryAndNearBy = false;
                    ViewKind.IsVisibleFavorite = false;
                    VisibilityListView = true;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the list and visibility flags stay as they were.
                Logger.Debug("BACHK_SearchAddress_Error: ", ex);
            }
        }
        
        private void AddHomeAddress()
        {
            // Without a stored history entry, this switches to home mode with an Insert of Id 0,
            // so the next pick is saved as the home address.
            if (HomeAddressHistory.AddressHistory == null) {
                ShowHomeAddressPage(null);
                return;
            }

            var addressHistory = HomeAddressHistory.AddressHistory;
            var address = new Shared.Connect.Model.Address
            {
                Lat = addressHistory.AddressLatitude,
                Lng = addressHistory.AddressLongitude,
                Name = addressHistory.AddressName,
                FormattedAddress = addressHistory.FormatAddress
            };
            OnBack();
            // Replaces the shared request with a new Insert for this home address. It isn't sent
            // here; it goes out with the next CustAddress call, and Mobile and Name are not set on
            // it.
            _upsertCustAddressRequest = new UpsertCustAddressCRequest
            {
                Id = 0,
                Address = addressHistory.FormatAddress,
                Lat = addressHistory.AddressLatitude,
                Lng = addressHistory.AddressLongitude,
                ActionCommandType = ActionCommandType.Insert,
                AddressType = AddressType.Home,
                AddressName = addressHistory.AddressName,
            };
            Param.HandleAddress?.Invoke(address, SearchText);
        }

        private void AddWorkAddress()
        {
            // Same as the home path: with no history entry this enters work mode with an Insert of
            // Id 0.
            if (WorkAddressHistory.AddressHistory == null) {
                ShowWorkAddressPage(null);
                return;
            }

            var addressHistory = WorkAddressHistory.AddressHistory;
            var address = new Shared.Connect.Model.Address
            {
                Lat = addressHistory.AddressLatitude,
                Lng = addressHistory.AddressLongitude,
                Name = addressHistory.AddressName,
                FormattedAddress = addressHistory.FormatAddress
            };
            OnBack();
            // Unlike the home path, this leaves the shared request untouched.
            Param.HandleAddress?.Invoke(address, SearchText);
        }

        private void InsertFavorite(Address address)
        {
            // Copies the picked address onto the shared request. Action and Id come from the
            // caller or an earlier edit.
            _upsertCustAddressRequest.Address = address.FormattedAddress;
            _upsertCustAddressRequest.Lat = address.Lat;
            _upsertCustAddressRequest.Lng = address.Lng;
            _upsertCustAddressRequest.AddressName = address.Name;
            //Check addresstype from favouritesearch when press for cmlwork or cmlhome
            _upsertCustAddressRequest.AddressType = ViewKind.FavoriteSearch switch
            {
                FavoriteSearch.Home => AddressType.Home,
                FavoriteSearch.Work => AddressType.Work,
                _ => _upsertCustAddressRequest.AddressType
            };
            // For example, after editing a work address with Id 7, the request is Update, Id 7,
            // type Work plus the picked address, and the reply refreshes all three views.
            CustAddress();
        }


    }
}
