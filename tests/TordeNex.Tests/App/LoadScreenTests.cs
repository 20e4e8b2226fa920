/*
 * Drives the app through a restart with a local backend in different states (normal, without the
 * V6 sync, stopped, asking for a newer app version) or with no network, and checks where the load
 * screen leads: the sign-in page, the booking page or a popup. The constructor sets an online
 * phone with no saved user before each test. Each backend is disposed at the end of its using. A
 * test that disposes it before Restart therefore restarts with no running backend. Tests poll page
 * titles and popup text through AppFixture.WaitFor instead of fixed delays.
 */
using System.Linq;
using Android.App;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Connect;
using Shared.Data;
using Xunit;

namespace TordeNex.Tests.App
{
    /// <summary>The load screen job, from a restart of the app to where it leads.</summary>
    [Collection("App")]
    public class LoadScreenTests
    {
        /// <summary>
        /// The fixture is shared by every test of the "App" collection, which xUnit runs one after
        /// another, so each test resets here the phone state it depends on.
        /// </summary>
        public LoadScreenTests(AppFixture app)
        {
            AppFixture.PhoneOnline();
            // With no stored user the restart lands on sign-in, unless a test adds a user itself.
            UserDao.DeleteAll();
        }

        [Fact]
        public void SyncLeadsNewUserToSignInAndRegisteredUserToBooking()
        {
            // A restart with no user syncs from the backend and stops at sign-in, and that sync
            // must have filled the companies table.
            using var server = AppFixture.StartServer();
            AppFixture.Restart();
            AppFixture.WaitFor(() => AppFixture.Page.Title == "Sign in");
            Assert.NotEmpty(CompanyDao.All());

            // An active user plus a device location sends the next restart to the booking page,
            // whose pickup address the assertion expects to be filled.
            BaseRepository.Instance.Add(new User { Phone = "0900000001", IsActive = true });
            AndroidDevice.SetLocation(10.7726, 106.6981);
            AppFixture.Restart();
            AppFixture.WaitFor(() => AppFixture.Page.Title == StringExtended.AppName);
            Assert.Contains("Lê Lợi", SessionStore.ActiveBooked.SrcAddress.FormattedAddress);
        }

        [Fact]
        public void SyncFallsBackToV5WhenV6IsNotServed()
        {
            // The option keeps the backend from serving SyncDataV6, and the API log must then hold
            // both a 404 on V6 and a 200 on V5.
            using var server = AppFixture.StartServer(s => s["NoSyncDataV6"] = true);
            AppFixture.Restart();
            AppFixture.WaitFor(() => AppFixture.Page.Title == "Sign in");
            // Each call to this backend becomes "Key status", taking the first space-separated
            // word of ResponseJson as the status, e.g. "api/SyncDataV6 404"; a null ResponseJson
            // leaves the status empty.
            var calls = NetStore.Current.ApiLogModels.Where(l => l.Url == server.BaseUrl).Select(l => $"{l.Key} {l.ResponseJson?.Split(' ')[0]}").ToList();
            Assert.Contains("api/SyncDataV6 404", calls);
            Assert.Contains("api/SyncDataV5 200", calls);
        }

        [Fact]
        public void ServerDownShowsSyncErrorPopup()
        {
            // The backend is disposed before the restart, so the sync finds no running backend and
            // the sync-failure popup is expected.
            using (AppFixture.StartServer())
            {
            }
            AppFixture.Restart();
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.SyncDataFail));
        }

        [Fact]
        public void SyncErrorTitleOpensTheDeveloperPageWhoseCompanySetsTheDomains()
        {
            using (AppFixture.StartServer())
            {
            }
            AppFixture.Restart();
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.SyncDataFail));
            // A second backend is started and set as the HTTP address, so the developer page can
            // load its company list from it.
            using var server = AppFixture.StartServer();
            NetStore.Current.Http = server.BaseUrl;
            var tapped = false;
            // The tap runs on the main thread, and the flag keeps Tap's result, which must be
            // true.
            AndroidDevice.RunOnMain(() => tapped = TordeNex.AndroidHost.TextScreen.Tap(Strings.Alert));
            Assert.True(tapped);
            Shared.Business.ZDeveloper.DeveloperPageViewModel developer = null;
            // The developer page is pushed modally inside a NavigationPage, and the wait captures
            // its view model once its company list is filled.
            AppFixture.WaitFor(() => (developer = (AppFixture.App.MainPage.Navigation.ModalStack.LastOrDefault() as Xamarin.Forms.NavigationPage)?.CurrentPage.BindingContext
                as Shared.Business.ZDeveloper.DeveloperPageViewModel)?.Companies.Count > 0);
            // Choosing the second company must set the HTTP address, the IP and the TCP port to
            // this backend's.
            AndroidDevice.RunOnMain(() => developer.Choose(developer.Companies[1]));
            Assert.Equal((server.BaseUrl, "127.0.0.1", server.TcpPort), (NetStore.Current.Http, SessionStore.Net.IpAddress, SessionStore.Net.Port));

            Xamarin.Forms.INavigation developerPages = null;
            // The modal's Navigation is kept so that later pushes onto the developer stack can be
            // polled.
            AndroidDevice.RunOnMain(() => developerPages = AppFixture.App.MainPage.Navigation.ModalStack.Last().Navigation);
            AppFixture.WaitFor(() => AppFixture.PopupText.Length == 0); // the toast naming the company
            AndroidDevice.RunOnMain(() => TordeNex.AndroidHost.TextScreen.Tap("Realtime data"));
            // The Realtime data page opens first; its API list detail must then show the
            // GetAllCompany call made for the company list.
            AppFixture.WaitFor(() => developerPages.NavigationStack.LastOrDefault() is Shared.Business.ZDeveloper.ZRealData);
            AndroidDevice.RunOnMain(() => TordeNex.AndroidHost.TextScreen.Tap("Danh sách Api được gọi"));
            AppFixture.WaitFor(() => (developerPages.NavigationStack.LastOrDefault() as Shared.Business.ZDeveloper.ZRealDataDetail)?.Content is Xamarin.Forms.ScrollView view
                                     && ((Xamarin.Forms.Label)view.Content).Text.Contains("GetAllCompany"));
        }

        [Fact]
        public void NoNetworkShowsSettingsOrCallDialog()
        {
            // With the network off, the no-network popup must show. Afterwards the network is
            // switched back on.
            AndroidDevice.NetworkAvailable = false;
            AppFixture.Restart();
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.NotNetwork));
            AndroidDevice.NetworkAvailable = true;
        }

        [Fact]
        public void OldAppVersionShowsUpdateDialog()
        {
            // With the backend's minimum app version set to 2, the load screen must show the
            // update popup instead of moving on.
            using var server = AppFixture.StartServer(s => s["MinAppVersion"] = 2);
            AppFixture.Restart();
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.UpdateSoftware));
        }
    }
}
