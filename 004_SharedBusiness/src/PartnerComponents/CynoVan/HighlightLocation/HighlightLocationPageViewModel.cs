/*
 * Shows the customer's saved places and the highlighted places, and hands the chosen one to the
 * caller. Reads and deletes here go through UpsertCustAddress, as the add modal's save does.
 * CustAddress fills in the customer's phone and name and replaces DataSet with the list the reply
 * carries. The list is read on creation and again on each appearance. Use goes back one page
 * before passing an Address to Param's HandleAddress.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Shared.Business.Components;
using Shared.Business.Components.Search;
using Shared.Business.PartnerComponents.CynoVan.HighlightLocation;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Connect.Http;
using Shared.Connect.Model;
using Shared.Core.MVVM;
using Syncfusion.DataSource.Extensions;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace Shared.Business.PartnerComponents.CynoVan
{
    /// <summary>
    /// The favourite places (the customer's saved places, UpsertCustAddress): use one (the caller
    /// gets it), edit or delete it, add one; under them the highlighted places of the sync.
    /// </summary>
    public class HighlightLocationPageViewModel : ListViewViewModel<FavouriteLocationModel>
    {
        public HighlightLocationPageViewModel()
        {
            // The saved place's own AddressName is passed, not the Text shown, so a place with a
            // blank name reaches the caller with a blank name.
            ItemTappedCommand = new DelegateCommand<FavouriteLocationModel>(place => Use(place.Item.AddressName, place.Item.Address, place.Item.Lat, place.Item.Lng), 500);
            EditFavouriteCommand = new DelegateCommand<FavouriteLocationModel>(place => ShowAddModal(place.Item), 500);
            // Delete sends only the action and the id. The reply's list then replaces DataSet, as
            // a read does.
            DeleteFavouriteCommand = new DelegateCommand<FavouriteLocationModel>(place => CustAddress(new UpsertCustAddressCRequest { ActionCommandType = ActionCommandType.Delete, Id = place.Item.Id }), 500);
            AddFavouriteCommand = new DelegateCommand(() => ShowAddModal(null), 500);
            // The highlighted places are read from the local store once, when the view model is
            // built, and are not reloaded on appear.
            HighLightPlaces = new HighLightPlacesViewModel
            {
                DataSet = HighLightAddressDao.All().ToObservableCollection(),
                TapCommand = new DelegateCommand<object>(tapped =>
                {
                    if ((tapped as ItemTappedEventArgs)?.ItemData is HighLightAddress place) Use(place.Name, place.Address, place.Lat, place.Lng);
                }, 500)
            };
        }

        public HighlightLocationPageParams Param { get; set; }

        public DelegateCommand<FavouriteLocationModel> ItemTappedCommand { get; }

        public DelegateCommand<FavouriteLocationModel> EditFavouriteCommand { get; }

        public DelegateCommand<FavouriteLocationModel> DeleteFavouriteCommand { get; }

        public DelegateCommand AddFavouriteCommand { get; }

        public HighLightPlacesViewModel HighLightPlaces { get; }

        public override void OnAppearView() => CustAddress(new UpsertCustAddressCRequest { ActionCommandType = ActionCommandType.Read });

        public override void OnCreateView() => OnAppearView();

        /// <summary>Sends the action for this customer and shows the places the server has after it.</summary>
        private async void CustAddress(UpsertCustAddressCRequest request)
        {
            request.Mobile = SessionStore.User.Phone;
            request.Name = SessionStore.User.Name;
            // The reply's places are sorted by the AddressType enum's order, with ties broken by
            // Sort ascending, and each one is wrapped for display.
            await new UpsertCustAddressController()
                .OnSubscribe(request)
                .OnComplete(reply => DataSet = reply.CustAddresses.OrderBy(a => a.AddressType).ThenBy(a => a.Sort).Select(a => new FavouriteLocationModel(a)).ToObservableCollection());
        }

        private void ShowAddModal(CustAddressItem item)
        {
            PageMap.Navigation.PushModalAsync(new AddFavouriteLocationModal(new AddFavouriteLocationParams
            {
                Item = item,
                Saved = () => PageMap.Navigation.PopModalAsync()
            }));
        }

        private void Use(string name, string address, float lat, float lng)
        {
            // The handler runs after the page is left. When Param or HandleAddress is null, the
            // page still goes back and the place is not passed on.
            PageMap.Back();
            Param?.HandleAddress?.Invoke(new Address { Name = name, FormattedAddress = address, Lat = lat, Lng = lng });
        }
    }

    /// <summary>A saved place of the list: its icon (home, work, favourite), its name and address.</summary>
    public class FavouriteLocationModel
    {
        public FavouriteLocationModel(CustAddressItem item)
        {
            Item = item;
            // Home and Work each get their own glyph; every other type shares the third one.
            Icon = item.AddressType == AddressType.Home ? "\uF015" : item.AddressType == AddressType.Work ? "\uF1AD" : "\uF005";
            // A blank AddressName falls back by type. For example, a blank Home place shows the
            // home label, and a blank Favourite shows its address.
            Text = !string.IsNullOrWhiteSpace(item.AddressName) ? item.AddressName
                : item.AddressType == AddressType.Home ? Strings.SearchAddressHome : item.AddressType == AddressType.Work ? Strings.SearchAddressWorking : item.Address;
            AddressDisplay = item.Address;
        }

        public CustAddressItem Item { get; }

        public string Icon { get; }

        public string Text { get; }

        public string AddressDisplay { get; }
    }

    /// <summary>The highlighted places: two a row.</summary>
    public class HighLightPlacesViewModel
    {
        public ObservableCollection<HighLightAddress> DataSet { get; set; }

        public System.Windows.Input.ICommand TapCommand { get; set; }

        public int ItemSize { get; set; } = 160;
    }
}

namespace Shared.Business.PartnerComponents.CynoVan.HighlightLocation
{
    /// <summary>Who gets the place used.</summary>
    public class HighlightLocationPageParams
    {
        public Action<Address> HandleAddress { get; set; }
    }
}
