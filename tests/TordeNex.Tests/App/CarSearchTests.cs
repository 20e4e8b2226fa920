/*
 * Books from the old layout's confirmation and follows the car search the app runs with the
 * backend replacement over TCP. The cases are a caught car and its trip history, a promo code, no
 * car in reach, goods orders, and the favourite-company retry. VersionData is cleared before and
 * after each test, so the startup sync stores the current server's TCP port. BookAt runs the
 * shared path: set the fix, start a server, restart, wait for the pickup, tap the pin, attach an
 * optional goods order and tap Book. It returns the server for the caller to dispose. The tests
 * then read the fragment view models, the popup labels and buttons, the local repository and the
 * backend's HTTP replies.
 */
using System.Linq;
using System.Threading;
using Android.App;
using Shared.Business.Components.Branch.JalbeTor;
using Shared.Business.Components.Branch.OldUI.Book;
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Home.ViewCar;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Constant;
using Shared.Business.Storage.Dao;
using Shared.Connect.Http;
using Shared.Connect.Http.ApiHistory;
using Shared.Connect.Tcp.Reader;
using Shared.Data;
using TordeNex.AndroidHost;
using TordeNex.Server;
using Xunit;

namespace TordeNex.Tests.App
{
    /// <summary>Book on the old layout's confirmation: the car search over the TCP channel to the backend replacement.</summary>
    [Collection("App")]
    public class CarSearchTests : System.IDisposable
    {
        public CarSearchTests(AppFixture app)
        {
            AppFixture.PhoneOnline();
            UserDao.DeleteAll();
            // An active user makes restarts open the booking page without signing in.
            BaseRepository.Instance.Add(new User { Phone = "0900000001", IsActive = true });
            VersionDataDao.DeleteAll(); // the sync brings this server's TCP port
        }

        /// <summary>
        /// Runs after each test, so the next one cannot reuse this server's stored port.
        /// </summary>
        public void Dispose() => VersionDataDao.DeleteAll();

        /// <summary>
        /// `as` gives null while another page is in front, which is why callers use `?.`.
        /// </summary>
        private static BookingPageViewModel Page => AppFixture.Page.BindingContext as BookingPageViewModel;

        /// <summary>The app started at the fix, its confirmation open (the pin tapped), with the goods order or not; then Book.</summary>
        private static BackendServer BookAt(double lat, double lng, OrderTrip order = null)
        {
            // The fix is set before the restart so that it becomes the pickup.
            AndroidDevice.SetLocation(lat, lng);
            var server = AppFixture.StartServer();
            AppFixture.Restart();
            // Waits for both the booking fragment and a pickup address, since the pin tap needs
            // the pickup.
            AppFixture.WaitFor(() => Page?.FragmentViewModel is BookingFragmentOldUiViewModel && SessionStore.ActiveBooked.SrcAddress != null);
            AppFixture.Tap("StartMarkerId");
            // The order goes on after the confirmation opens and before Book; null books a ride
            // with no goods.
            SessionStore.ActiveBooked.OrderTrip = order;
            AppFixture.Tap(Strings.BookTaxiBtn);
            return server;
        }

        [Fact]
        public async System.Threading.Tasks.Task BookShowsTheNearestFreeCarThatTookItAndTheTripHistoryKeepsItsDriver()
        {
            using var server = BookAt(10.7726, 106.6981);
            ViewCarFragmentViewModel search = null;
            // The search fragment is captured inside the condition, and the wait ends once it
            // shows a plate.
            AppFixture.WaitFor(() => (search = Page.FragmentViewModel as ViewCarFragmentViewModel)?.Plate != null);
            // The caught car's details arrive as this message type.
            var car = Assert.IsType<CatchedCarMessage2104>(SessionStore.ActiveBooked.VehicleInfo);
            Assert.Equal(car.Plate, search.Plate);
            Assert.Contains(car.DriverName, search.Driver);
            Assert.Equal(BookedStep.CaughtCar, SessionStore.ActiveBooked.State);
            Assert.False(string.IsNullOrEmpty(SessionStore.ActiveBooked.Id));

            // Validating gives the account the password "pw", which the history request needs.
            await Connect.Api.Ok(new SignInController(), new SignInRequest { PhoneNumber = "0900000001" });
            await Connect.Api.Ok(new ValidateController(), new ValidateRequest { Phone = "0900000001", VerifyCode = server.LastSms("0900000001")[^4..], Password = "pw" });
            var history = await Connect.Api.Ok(new OnlineHistoryV3Controller(), new HistoryRequestV3 { PhoneNumber = "0900000001", Password = "pw" });
            // The newest history entry must carry the caught car's driver and plate.
            Assert.Equal((car.DriverName, car.Plate), (history.Histories[0].NameDrive, history.Histories[0].Plate));
        }

        [Fact]
        public async System.Threading.Tasks.Task APromoCodePickedOnTheConfirmationIsCheckedAndGoesOutWithTheBooking()
        {
            AndroidDevice.SetLocation(10.7726, 106.6981);
            // SignedIn restarts the app with the account, and the confirmation's price check needs
            // it.
            using var server = await AppFixture.SignedIn("0900000001"); // the price check needs an account
            AppFixture.WaitFor(() => Page?.FragmentViewModel is BookingFragmentOldUiViewModel && SessionStore.ActiveBooked.SrcAddress != null);
            SessionStore.ActiveBooked.DstAddress = new Shared.Business.Models.BaAddress { Lat = 10.78f, Lng = 106.7f, FormattedAddress = "Nhà thờ Đức Bà" };
            AppFixture.Tap("StartMarkerId");
            // This icon opens the promotion page; the wait needs at least two offers because the
            // second one is picked.
            AppFixture.Tap("icon f651");
            AppFixture.WaitFor(() => AppFixture.Page is Shared.Business.Components.Home.Confirm.PromotionPage page && ((Shared.Business.Components.Promotion.PromotionPageViewModel)page.BindingContext).DataSet?.Count > 1);
            AppFixture.Tap(Strings.SUsePromotion + " #2"); // TAXI10
            // The pick counts only once the booking marks the promotion as valid.
            AppFixture.WaitFor(() => SessionStore.ActiveBooked.IsValidPromotion());
            Assert.Equal("TAXI10", ((Shared.Business.Components.Branch.OldUI.Confirm.ConfirmFragmentOldUiViewModel)Page.FragmentViewModel).PromotionViewModel.Text);
            AppFixture.Tap(Strings.BookTaxiBtn);
            AppFixture.WaitFor(() => (Page.FragmentViewModel as ViewCarFragmentViewModel)?.Plate != null);
            var offered = await Connect.Api.Ok(new GetPromotionV4Controller(),
                new GetPromotionRequest { UserName = "0900000001", Password = "pw", CompanyId = SessionStore.ActiveBooked.Company.CompanyKey });
            // After booking, the offer list reports the code as used once.
            Assert.Equal(1, offered.Single(p => p.JsonCode.Contains("TAXI10")).TimeUsed); // the stored trip carries the code
        }

        [Fact]
        public void NoCarSaysSoAndGoesBackToBooking()
        {
            // A fix far from every car, so the search finds none; the popup text comes from the
            // backend's data.
            using var server = BookAt(21.0285, 105.8542); // Hanoi: no car within reach
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains("No car is free")); // the operator's words
            AppFixture.WaitFor(() => Page.FragmentViewModel is BookingFragmentOldUiViewModel);
        }

        [Fact]
        public void GoodsOrderStoresTheSenderPaymentAndWithNoCarOffersThreeWays()
        {
            var order = new OrderTrip();
            // The using block disposes this server before the second BookAt starts another.
            using (BookAt(10.7726, 106.6981, order))
            {
                AppFixture.WaitFor(() => Buttons().Contains(Strings.BookScheduleShowBtn));
                // The goods booking fills in a sender payment and a shipping mark starting "TN-".
                // The newest stored order must have the same payment.
                Assert.True(order.SenderPayment > 0);
                Assert.StartsWith("TN-", order.ShippingMark);
                Assert.Equal(order.SenderPayment, DaoHelperLast().SenderPayment);
                // The popup shows the payment with invariant thousands grouping: 25000 reads
                // "25,000".
                Assert.Contains(order.SenderPayment.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture), AppFixture.PopupText);
            }

            using (BookAt(21.0285, 105.8542, new OrderTrip()))
            {
                // With no car, the goods popup offers buttons including a new booking and back;
                // back returns to the confirmation.
                AppFixture.WaitFor(() => Buttons().Contains(Strings.BookButtonNew) && Buttons().Contains(Strings.BtnBack));
                AppFixture.Tap(Strings.BtnBack);
                AppFixture.WaitFor(() => Page.FragmentViewModel is Shared.Business.Components.Branch.OldUI.Confirm.ConfirmFragmentOldUiViewModel);
            }
        }

        [Fact]
        public void JalbeTorOffersFavouritesOrOthersAndOthersLeaveTheFavourites()
        {
            using var server = BookAt(21.0285, 105.8542);
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains("No car is free"));
            // Closes the no-car popup so the retry's popup can be read alone.
            AndroidDevice.RunOnMain(async () => await Shared.Core.Widget.LfPopupPage.DismissAll());
            var company = SessionStore.ActiveBooked.Company;
            company.CompanyType = Shared.Business.Constant.CompanyType.Favorite;
            // A favourite company under a parent, per the inline note, gives no filtered company.
            company.ParentId = 99; // a favourite under a parent: no filtered company
            var jalbeTor = new JalbeTorProbe(Page);
            // The retry runs on the main thread because it shows popups.
            AndroidDevice.RunOnMain(() => jalbeTor.RetryBooking(false, false));
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.NoCarWithFavoriteCompany));
            // The favourites list sent on retry holds only the active company's key.
            Assert.Equal(new[] { company.CompanyKey }, jalbeTor.LastFavourites);
            // Choosing other companies flags the retry, and the favourites list then comes back
            // empty.
            AppFixture.Tap(Strings.BtnBookOtherCompany);
            AppFixture.WaitFor(() => SessionStore.ActiveBooked.IsRetryOtherCompany && jalbeTor.LastFavourites.Count == 0);
        }

        /// <summary>
        /// A JalbeTor processor that records what GetFavCompany returns, so the tests can see the
        /// favourites each retry sent.
        /// </summary>
        private sealed class JalbeTorProbe : ViewCarTcpProcessJalbeTor
        {
            public JalbeTorProbe(BookingPageViewModel page) : base(page)
            {
            }

            public System.Collections.Generic.List<int> LastFavourites { get; private set; }

            public override System.Collections.Generic.List<int> GetFavCompany() => LastFavourites = base.GetFavCompany();
        }

        /// <summary>
        /// The newest stored goods order by Id; Last throws if none is stored.
        /// </summary>
        private static OrderTrip DaoHelperLast() => BaseRepository.Instance.All<OrderTrip>().ToList().OrderBy(o => o.Id).Last();

        /// <summary>
        /// The texts of every button in the popup stack, so the tests can wait for specific
        /// choices.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<string> Buttons() =>
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.SelectMany(p => TextScreen.Elements(p)).OfType<Xamarin.Forms.Button>().Select(b => b.Text);
    }
}
