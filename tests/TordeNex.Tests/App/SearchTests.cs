/*
 * Drives the running app through its address search and checks the view models it reaches through
 * AppFixture.Page. Each test starts the fake backend, restarts the app and waits for the booking
 * page to geocode the pickup, then taps rows and types into the search page. The constructor
 * resets the state shared by the tests in the App collection: phone online, device location, and
 * one active user. SlowFirstGeocode sits between app and backend and holds back the first
 * GetAddress lookup, so the map tests can check that a late reply for an old camera position does
 * not replace the address of the current one. The last test calls the Google Places client and
 * controller directly, with no page in between.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Shared.Business.Components.Branch.OldUI.Book;
using Shared.Business.Components.Search;
using Shared.Business.Components.Search.Google;
using Shared.Business.Components.Search.OnMap;
using Shared.Business.Config;
using Shared.Business.Models;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Data;
using TordeNex.AndroidHost;
using Xamarin.Forms;
using Xunit;

namespace TordeNex.Tests.App
{
    /// <summary>The address search from the booking page's rows: type and pick, home and favourites, the map pick, voice, the providers.</summary>
    [Collection("App")]
    public class SearchTests
    {
        /// <summary>
        /// Kept for the voice test, which speaks a phrase through the fixture's Launcher.
        /// </summary>
        private readonly AppFixture _app;

        public SearchTests(AppFixture app)
        {
            _app = app;
            AppFixture.PhoneOnline();
            AndroidDevice.SetLocation(10.7726, 106.6981);
            // Deleting every user and adding one active user gives each test the same single
            // account, whatever an earlier test in the collection stored.
            UserDao.DeleteAll();
            BaseRepository.Instance.Add(new User { Phone = "0900000001", IsActive = true });
        }

        /// <summary>
        /// The string is a field's label, a space and the text to enter, as the callers build it.
        /// </summary>
        private static void Type(string fieldAndText)
        {
            var typed = false;
            // Typing runs on the main thread. TextScreen.Type reports whether it found the
            // labelled field, and the assert fails with the whole string as its message when it
            // did not.
            AndroidDevice.RunOnMain(() => typed = TextScreen.Type(fieldAndText));
            Assert.True(typed, fieldAndText);
        }

        private static BookingFragmentOldUiViewModel BookingPage()
        {
            // Both parts are needed. The title alone can show before the pickup is geocoded, and
            // the search and map steps below start from that pickup. The cast after this throws if
            // the page holds a different fragment.
            AppFixture.WaitFor(() => AppFixture.Page.Title == StringExtended.AppName && SessionStore.ActiveBooked.SrcAddress?.FormattedAddress != null);
            return (BookingFragmentOldUiViewModel)((Shared.Business.Components.Home.Main.BookingPageViewModel)AppFixture.Page.BindingContext).FragmentViewModel;
        }

        /// <summary>Taps the booking page's row (or its icon) and gives the search page's view model once its saved places came.</summary>
        private static SearchAddressViewModelV2 OpenSearch(string row)
        {
            // Called only for its wait, so the tap lands on a booking page whose pickup is known.
            BookingPage();
            AppFixture.Tap(row);
            // HomeAddressHistory is set once the saved places have loaded, so callers that read
            // home or favourites get filled lists.
            AppFixture.WaitFor(() => AppFixture.Page is SearchAddressV2Page page && ((SearchAddressViewModelV2)page.BindingContext).HomeAddressHistory != null);
            return (SearchAddressViewModelV2)AppFixture.Page.BindingContext;
        }

        /// <summary>The backend's address lookups, the first one answered 800 ms late, while it lives.</summary>
        private sealed class SlowFirstGeocode : System.IDisposable
        {
            /// <summary>
            /// One client is shared by every instance and every forwarded request.
            /// </summary>
            private static readonly System.Net.Http.HttpClient Client = new System.Net.Http.HttpClient();
            private readonly System.Net.HttpListener _listener = new System.Net.HttpListener();
            private readonly string _backend;
            /// <summary>
            /// Counts GetAddress calls across handlers that run at the same time.
            /// Interlocked.Increment gives exactly one of them the value 1, and only that call is
            /// delayed.
            /// </summary>
            private int _lookups;

            public SlowFirstGeocode(string backend)
            {
                _backend = backend;
                var url = Connect.Api.ClosedPortUrl();
                _listener.Prefixes.Add(url);
                _listener.Start();
                // Repoints the app's HTTP base at the listener, so every backend call the app
                // makes passes through it until Dispose.
                Shared.Connect.NetStore.Current.Http = url;
                // The accept loop runs in the background. Each request gets its own task, so a
                // delayed lookup does not hold back the requests after it.
                _ = Task.Run(async () =>
                {
                    while (_listener.IsListening)
                    {
                        var call = await _listener.GetContextAsync();
                        _ = Task.Run(async () =>
                        {
                            var body = new System.IO.MemoryStream();
                            await call.Request.InputStream.CopyToAsync(body);
                            // Example: a pan away sends lookup 1, which is held for 800 ms. A pan
                            // back sends lookup 2, which is answered at once. The reply for the
                            // first position therefore arrives last.
                            if (call.Request.Url.AbsolutePath.EndsWith("GetAddress") && Interlocked.Increment(ref _lookups) == 1) await Task.Delay(800);
                            var content = new System.Net.Http.ByteArrayContent(body.ToArray());
                            content.Headers.TryAddWithoutValidation("Content-Type", call.Request.ContentType);
                            // Every request is forwarded as a POST. The leading slash is trimmed
                            // because the backend base ends in a slash, so a path /x/GetAddress
                            // becomes the base followed by x/GetAddress.
                            var reply = await Client.PostAsync(_backend + call.Request.Url.AbsolutePath.TrimStart('/'), content);
                            var bytes = await reply.Content.ReadAsByteArrayAsync();
                            // Only the status and the body are copied back to the app; the
                            // backend's headers are not.
                            call.Response.StatusCode = (int)reply.StatusCode;
                            await call.Response.OutputStream.WriteAsync(bytes);
                            call.Response.Close();
                        });
                    }
                });
            }

            public void Dispose()
            {
                // Restored before the listener stops, so later calls from the app go straight to
                // the backend.
                Shared.Connect.NetStore.Current.Http = _backend;
                _listener.Stop();
            }
        }

        [Fact]
        public void TypedTextFindsPlacesThePickedOneBecomesTheDestinationAndAFavourite()
        {
            using var server = AppFixture.StartServer();
            AppFixture.Restart();
            var search = OpenSearch(Strings.ToAddressHint);
            Assert.Equal(Strings.BookAddressTo, AppFixture.Page.Title);
            // The label of the destination field is followed by two letters.
            Type(Strings.SSearchToTitle + " nh");
            // A fixed wait, because the absence of results cannot be waited for.
            Thread.Sleep(500);
            Assert.False(search.VisibilityListView); // under three letters nothing is searched
            Type(Strings.SSearchToTitle + " cong xa paris");
            AppFixture.WaitFor(() => search.VisibilityListView);
            var found = search.AddressDatas;
            Assert.Equal(new[] { "Nhà thờ Đức Bà", "Bưu điện Thành phố" }, found.Select(a => a.Name)); // nearest the pickup first
            // Another query replaces AddressDatas, so the next check can tell a cached list from a
            // fresh one.
            Type(Strings.SSearchToTitle + " landmark");
            AppFixture.WaitFor(() => search.AddressDatas != found);
            // The repeated text has extra leading and trailing spaces. Getting back the very same
            // list instance shows the cache key ignores them.
            Type(Strings.SSearchToTitle + "  cong xa paris ");
            Assert.Same(found, search.AddressDatas); // the same text again comes from the cache

            // Tapping a suggestion sets it as the destination and returns to the booking page.
            AppFixture.Tap("Nhà thờ Đức Bà");
            var booking = BookingPage();
            AppFixture.WaitFor(() => booking.Property.ToAddressVm.Text?.Contains("Công xã Paris") == true);
            // The latitude is compared to three decimals.
            Assert.Equal(10.7798, SessionStore.ActiveBooked.DstAddress.Lat, 3);

            search = OpenSearch("icon f002");
            // The destination just picked is expected to appear as the only favourite.
            AppFixture.WaitFor(() => search.AddressHistoryPriority.Count == 1);
            Assert.Equal("Nhà thờ Đức Bà", search.AddressHistoryPriority[0].Name);
            var favourite = search.AddressHistoryPriority[0];
            // Commands are executed on the main thread, as the page would execute them.
            AndroidDevice.RunOnMain(() => search.TapRemoveCommand.Execute(favourite));
            AppFixture.WaitFor(() => search.AddressHistoryPriority.Count == 0);
        }

        [Fact]
        public void HomeIsSetFromItsRowAndRemovedByItsSwipeAction()
        {
            using var server = AppFixture.StartServer();
            AppFixture.Restart();
            var search = OpenSearch(Strings.ToAddressHint);
            // The home row switches the search to home mode, so the next pick is stored as home
            // instead of a trip address.
            AppFixture.Tap(Strings.SearchAddressHome);
            Assert.Equal(FavoriteSearch.Home, search.ViewKind.FavoriteSearch);
            Type(Strings.SSearchAddressHome + " landmark");
            AppFixture.WaitFor(() => search.VisibilityListView);
            AppFixture.Tap("Landmark 81");

            search = OpenSearch("icon f002");
            // The home shows the backend's formatted address for the picked place, not the name
            // that was tapped.
            Assert.Equal("720A Điện Biên Phủ, Phường 22, Bình Thạnh, Hồ Chí Minh", search.HomeAddressHistory.AddressDisplay);
            Assert.Empty(search.AddressHistoryPriority); // a home is no favourite

            // Edited from its swipe action, by a suggestion, a favourite's row or the map, the home changes and no second one is added.
            Type(Strings.SSearchFromTitle + " cong xa paris");
            AppFixture.WaitFor(() => search.VisibilityListView);
            AppFixture.Tap("Nhà thờ Đức Bà");
            search = OpenSearch("icon f002");
            // The icon f044 opens editing of the home. Here the home is replaced through a typed
            // suggestion.
            AppFixture.Tap("icon f044");
            Type(Strings.SSearchAddressHome + " landmark");
            AppFixture.WaitFor(() => search.VisibilityListView);
            AppFixture.Tap("Landmark 81");
            search = OpenSearch("icon f002");
            // The pickup picked earlier must show as a favourite before its row can be tapped.
            AppFixture.WaitFor(() => search.AddressHistoryPriority.Count == 1);
            AppFixture.Tap("icon f044");
            // In home edit mode, tapping the favourite's row makes it the home.
            AppFixture.Tap("Nhà thờ Đức Bà");
            search = OpenSearch("icon f002");
            AppFixture.WaitFor(() => search.HomeAddressHistory.AddressDisplay.StartsWith("01 Công xã Paris"));
            AppFixture.Tap("icon f044");
            // The icon f276 opens the map modal. Its confirm button saves the centre's address as
            // the home.
            AppFixture.Tap("icon f276");
            SearchAddressOnMapModalViewModel map = null;
            AppFixture.WaitFor(() => (map = AppFixture.App.MainPage.Navigation.ModalStack.LastOrDefault()?.BindingContext as SearchAddressOnMapModalViewModel)?.ShowActionConfirm == true);
            AppFixture.Tap(Strings.BookConfirmScheduleButton);
            search = OpenSearch("icon f002");
            AppFixture.WaitFor(() => search.HomeAddressHistory.AddressDisplay == map.GymAddress);
            // After the icon f2ed is tapped, the home row falls back to the add-address prompt.
            AppFixture.Tap("icon f2ed");
            AppFixture.WaitFor(() => search.HomeAddressHistory.AddressDisplay == Strings.SearchAddAddress);
        }

        [Fact]
        public void TheMapIconPicksThePointUnderTheMapAsThePickup()
        {
            using var server = AppFixture.StartServer();
            AppFixture.Restart();
            // Opened from the booking page, the map picks the pickup.
            OpenSearch("icon f002");
            AppFixture.Tap("icon f276");
            SearchAddressOnMapModalViewModel map = null;
            AppFixture.WaitFor(() => (map = AppFixture.App.MainPage.Navigation.ModalStack.LastOrDefault()?.BindingContext as SearchAddressOnMapModalViewModel) != null);
            // The map starts at the pickup, whose address is expected to begin with "Chợ Bến
            // Thành". The wait also needs the confirm button, so the lookup has finished.
            AppFixture.WaitFor(() => map.GymAddress?.StartsWith("Chợ Bến Thành") == true && map.ShowActionConfirm);
            // Panned away and back at once, the first lookup answering last: the address shown is the centre's.
            using (new SlowFirstGeocode(server.BaseUrl))
            {
                AndroidDevice.RunOnMain(() => map.MapManager.MoveCameraToMyLocation(10.7949, 106.7218));
                AndroidDevice.RunOnMain(() => map.MapManager.MoveCameraToMyLocation(10.7726, 106.6981));
                // 1500 ms is longer than the 800 ms delay, so the late reply has arrived before
                // the assert.
                Thread.Sleep(1500);
            }
            Assert.StartsWith("Chợ Bến Thành", map.GymAddress); // not the late reply for the first pan
            // The device is moved first, so the my-location tap centres the map on the new point.
            AndroidDevice.SetLocation(10.7949, 106.7218);
            AppFixture.Tap("icon f601"); // my location
            AppFixture.WaitFor(() => map.GymAddress.StartsWith("Landmark 81"));
            AppFixture.Tap(Strings.SearchAddressToConfirmFrom);

            var booking = BookingPage();
            // The modal must also be closed, which shows the confirm returned to the booking page.
            AppFixture.WaitFor(() => booking.Property.FromAddressVm.Text == map.GymAddress && AppFixture.App.MainPage.Navigation.ModalStack.Count == 0);
            Assert.Equal(10.7949, SessionStore.ActiveBooked.SrcAddress.Lat, 3);
            // The booking map is expected to show exactly one pin, at the new pickup.
            Assert.Equal(10.7949, Assert.Single(booking.MapManager.MapView.Pins).Position.Latitude, 3);
        }

        [Fact]
        public void TheMapPageConfirmsTheGeocodedCentre()
        {
            using var server = AppFixture.StartServer();
            AppFixture.Restart();
            BookingPage();
            Shared.Connect.Model.Address picked = null;
            // The map page is pushed directly. HandleAddress captures what the confirm hands back,
            // and Back pops the page.
            AndroidDevice.RunOnMain(() => AppFixture.App.MainPage.Navigation.PushAsync(new SearchAddressOnMapPage(new SearchAddressPageParams
            {
                Source = SourceSearch.To,
                FavoriteSearch = FavoriteSearch.Cancel,
                CurrentAddress = new BaAddress { Lat = 10.7798f, Lng = 106.699f },
                Back = () => AppFixture.App.MainPage.Navigation.PopAsync(),
                HandleAddress = (address, text) => picked = address
            })));
            // The title is the destination title because Source is To.
            AppFixture.WaitFor(() => AppFixture.Page.Title == Strings.BookAddressTo);
            var map = (SearchAddressOnMapViewModel)AppFixture.Page.BindingContext;
            // The first lookup geocodes CurrentAddress before any pan.
            AppFixture.WaitFor(() => map.GymAddress?.StartsWith("Nhà thờ Đức Bà") == true);
            // Panned away and back at once, the first lookup answering last: the address shown is the centre's.
            using (new SlowFirstGeocode(server.BaseUrl))
            {
                AndroidDevice.RunOnMain(() => map.MapManager.MoveCameraToMyLocation(10.7949, 106.7218));
                AndroidDevice.RunOnMain(() => map.MapManager.MoveCameraToMyLocation(10.7798, 106.699));
                Thread.Sleep(1500);
            }
            Assert.StartsWith("Nhà thờ Đức Bà", map.GymAddress);
            // The confirm button text is the upper-case destination confirm string.
            AppFixture.Tap(StringUpper.SearchAddressToConfirmTo);
            AppFixture.WaitFor(() => picked != null);
            Assert.Equal(map.GymAddress, picked.FormattedAddress);
            Assert.Equal(10.7798, picked.Lat, 3);
        }

        [Fact]
        public void SpokenTextBecomesTheSearchTextAndFindsItsPlaces()
        {
            using var server = AppFixture.StartServer();
            AppFixture.Restart();
            BookingPage(); // the sync brought the search service's address
            AutoCompleteViewModel box = null;
            // Built on the main thread. Param gives the destination source and the pickup that the
            // results are searched around.
            AndroidDevice.RunOnMain(() => box = new AutoCompleteViewModel(new AutoCompleteParam())
            {
                Param = new SearchAddressPageParams { Source = SourceSearch.To, CurrentAddress = SessionStore.ActiveBooked.SrcAddress }
            });
            // The microphone command starts speech recognition. WaitForIdle lets the recognizer
            // come up before the launcher speaks.
            AndroidDevice.RunOnMain(() => box.MicrophoneIcon.Command.Execute(null));
            AndroidDevice.WaitForIdle();
            // Launcher.Run returns true once the phrase was delivered.
            Assert.True(_app.Launcher.Run("say landmark"));
            AppFixture.WaitFor(() => box.DataSet?.Count == 1);
            Assert.Equal("landmark", box.SearchText.Text);
            Assert.Equal(10.7949f, box.DataSet[0].Lat, 3);
            // The microphone is expected to be enabled again after the result.
            Assert.True(box.MicrophoneIcon.IsEnable);
        }

        [Fact]
        public async Task GooglePlacesFindsByTextAndGivesTheDetailsOfAPlaceId()
        {
            using var server = AppFixture.StartServer();
            AppFixture.Restart();
            BookingPage(); // the sync brought the Places host
            // A Google Maps search that returns at most one place, within a distance of 20000,
            // around the current location.
            var type = new AutoSearchType { State = SearchAutoCompleteType.GoogleMaps, Size = 1, Distance = 20000, IsCurrentLocation = true };
            var param = new SearchAddressPageParams { DefaultAddress = new BaAddress { Lat = 10.7726f, Lng = 106.6981f } };
            var google = new GoogleAutoCompleteImpl();
            var found = Assert.Single(await google.GetPlaceAutocomplete("cong xa paris", type, param));
            Assert.Equal("Nhà thờ Đức Bà", found.Name);
            // Autocomplete results carry no coordinates. They come only from the place-id lookup
            // below.
            Assert.Equal(0, found.Lat);
            var place = await new GoogleAutoCompleteController().GetLocationByPlaceId(found.PlaceId, type);
            Assert.Equal(10.7798f, place.Lat, 3);
            // An unknown place id yields null.
            Assert.Null(await new GoogleAutoCompleteController().GetLocationByPlaceId("place-99", type));
            // A query with no match yields null, not an empty list.
            Assert.Null(await google.GetPlaceAutocomplete("nowhere", type, param));
        }
    }
}
