/*
 * Tests the booking flow of the NewUi style. The backend's configs carry an AppStyleConfig row,
 * the user signs in through the sign-in and validate controllers, and the app restarts onto the
 * quick-booking fragment with its pickup set. ConfirmTo books and picks a destination through the
 * address search, then returns the confirmation view model once a price estimate shows. The tests
 * go on to check estimates, vehicle types, promotions and refusals. Version data is cleared before
 * and after each test, so the style is synced anew and does not stay for other tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json.Linq;
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Confirm;
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Promotion;
using Shared.Business.Models;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Connect.Constant;
using Shared.Connect.Http;
using Shared.Connect.Http.OrderTrip;
using TordeNex.AndroidHost;
using TordeNex.Server;
using Xunit;

namespace TordeNex.Tests.App
{
    /// <summary>The booking fragments of the newer layouts (Style NewUi): quick booking, the one-screen confirm, the vehicle-type picker, promotions.</summary>
    [Collection("App")]
    public class QuickBookingTests : IDisposable
    {
        private const string Phone = "0911000111";

        public QuickBookingTests(AppFixture app)
        {
            AppFixture.PhoneOnline();
            AndroidDevice.SetLocation(10.7726, 106.6981);
            UserDao.DeleteAll();
            VersionDataDao.DeleteAll(); // the sync sends the configs again, with the style below
        }

        /// <summary>The next start syncs every table again: the style set here is forgotten.</summary>
        public void Dispose() => VersionDataDao.DeleteAll();

        /// <summary>A backend that knows the phone (password "pw"), the phone signed in, and the app on its quick-booking fragment with the pickup set.</summary>
        private static async Task<BackendServer> SignedInOnQuickBooking()
        {
            // The extra AppStyleConfig row in the synced configs selects the NewUi layout.
            var server = AppFixture.StartServer(configs: rows => rows.Add(new JObject { ["Key"] = "AppStyleConfig", ["Value"] = "{\"Style\":\"NewUi\"}" }));
            Shared.Connect.NetStore.Current.Http = server.BaseUrl;
            // Sign-in makes the backend send an SMS code. The last four characters of the last SMS
            // to the phone go back as the verify code, with password pw.
            await new SignInController().Post(new SignInRequest { PhoneNumber = Phone });
            await new ValidateController().Post(new ValidateRequest { Phone = Phone, VerifyCode = server.LastSms(Phone)[^4..], Password = "pw" });
            // The user is also saved locally as active, so the restart skips sign-in.
            UserDao.Save(new User { Phone = Phone, Password = "pw", IsActive = true });
            AppFixture.Restart();
            // The wait needs both the quick-booking fragment and a resolved pickup address, since
            // ConfirmTo relies on both.
            AppFixture.WaitFor(() => Fragment<BookingNowFragmentViewModel>() != null && SessionStore.ActiveBooked.SrcAddress?.FormattedAddress != null);
            return server;
        }

        /// <summary>
        /// Returns null while the page's binding context is not a BookingPageViewModel or its
        /// fragment is another type, so waits can poll it.
        /// </summary>
        private static T Fragment<T>() where T : class =>
            (AppFixture.Page.BindingContext as BookingPageViewModel)?.FragmentViewModel as T;

        /// <summary>Book on the quick-booking fragment, then the destination picked in the confirmation's row (or, pickedBefore, on the quick-booking fragment before Book).</summary>
        private static BookingConfirmFragmentViewModel ConfirmTo(string text, string place, bool pickedBefore = false)
        {
            void Book()
            {
                AppFixture.Tap(Strings.BookTaxiBtn);
                AppFixture.WaitFor(() => Fragment<BookingConfirmFragmentViewModel>() != null);
            }

            // Without pickedBefore, Book runs first and the destination is picked on the
            // confirmation. With it, the destination is picked on quick booking, which must hold a
            // valid destination before Book.
            if (!pickedBefore) Book();
            AppFixture.Tap(Strings.ToAddressHint);
            AppFixture.WaitFor(() => AppFixture.Page is Shared.Business.Components.Search.SearchAddressV2Page);
            // The search title and the text are typed as one string. The place is tapped once a
            // label with exactly that text is listed.
            AndroidDevice.RunOnMain(() => TextScreen.Type(Strings.SSearchToTitle + " " + text));
            AppFixture.WaitFor(() => TextScreen.Elements(AppFixture.Page).OfType<Xamarin.Forms.Label>().Any(l => l.Text == place));
            AppFixture.Tap(place);
            if (pickedBefore)
            {
                AppFixture.WaitFor(() => Fragment<BookingNowFragmentViewModel>() != null && SessionStore.ActiveBooked.IsValidDstAddress());
                Book();
            }

            var confirm = Fragment<BookingConfirmFragmentViewModel>();
            // The view model is returned only when its active vehicle type shows an estimate.
            AppFixture.WaitFor(() => confirm.ConfirmBookingProperty.ActiveVehicleTypeModel?.PriceEstimate?.IsVisible == true);
            return confirm;
        }

        /// <summary>
        /// Throws when there is no active vehicle type or estimate, so callers use it after
        /// ConfirmTo's wait.
        /// </summary>
        private static string Estimate(BookingConfirmFragmentViewModel confirm) => confirm.ConfirmBookingProperty.ActiveVehicleTypeModel.PriceEstimate.Text;

        [Fact]
        public async Task DestinationPickedBeforeIsPricedAtOnceAnotherTypeShowsItsEstimateAndBackDropsTheRoute()
        {
            using var server = await SignedInOnQuickBooking();
            var confirm = ConfirmTo("landmark", "Landmark 81", pickedBefore: true);
            var prices = SessionStore.ActiveBooked.ChildPrices;
            // The estimate must equal the formatted price of the child price whose CarType matches
            // the active vehicle. The route is drawn as one polyline, and the header shows a close
            // icon.
            Assert.Equal(Shared.Business.Utils.FormatNumber(prices.Single(p => p.CarType == SessionStore.ActiveBooked.VehicleType.VehicleId).Price), Estimate(confirm));
            Assert.True(SessionStore.ActiveBooked.DistanceAb > 3000);
            Assert.Single(confirm.MapManager.MapView.Polylines);
            Assert.Equal(NavigationType.Close, confirm.BookingPageViewModel.Header.NavigationType);

            // Another type is picked by its name in the session language from the popup opened by
            // tapping the vehicle name. The estimate then follows that type's price.
            var other = SessionStore.ActiveBooked.Route.VehicleTypes.First(t => t.VehicleId != SessionStore.ActiveBooked.VehicleType.VehicleId);
            AppFixture.Tap(confirm.ConfirmBookingProperty.ActiveVehicleTypeModel.VehicleName);
            AppFixture.WaitFor(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault() is VehicleTypePopup);
            AppFixture.Tap(BookingUtils.GetName(other, SessionStore.Current.Language));
            AppFixture.WaitFor(() => SessionStore.ActiveBooked.VehicleType.VehicleId == other.VehicleId);
            Assert.Equal(Shared.Business.Utils.FormatNumber(prices.Single(p => p.CarType == other.VehicleId).Price), Estimate(confirm));

            // The back key takes the route off, as the header's close icon does, and the confirmation stays.
            AndroidDevice.Back();
            AppFixture.WaitFor(() => !SessionStore.ActiveBooked.IsValidDstAddress() && confirm.BookingPageViewModel.Header.NavigationType != NavigationType.Close);
            // The same instance shows that the confirmation fragment was not replaced.
            Assert.Same(confirm, Fragment<BookingConfirmFragmentViewModel>());
        }

        [Fact]
        public async Task PromoCodeFromTheListLowersThePriceAndTappedAgainIsDropped()
        {
            using var server = await SignedInOnQuickBooking();
            var confirm = ConfirmTo("landmark", "Landmark 81");
            var before = Estimate(confirm);
            // Opens the promotion page and takes its first code. A valid code must change the
            // estimate and show the original price.
            AppFixture.Tap(Strings.BookPromotionTitle);
            AppFixture.WaitFor(() => AppFixture.Page is PromotionPage page && ((PromotionPageViewModel)page.BindingContext).DataSet?.Count > 0);
            AppFixture.Tap(Strings.SUsePromotion); // the first code
            AppFixture.WaitFor(() => SessionStore.ActiveBooked.IsValidPromotion() && Estimate(confirm) != before);
            var code = SessionStore.ActiveBooked.PromotionStore.Code;
            Assert.Equal(code, confirm.ConfirmBookingProperty.PromotionViewModel.Text);
            Assert.True(confirm.ConfirmBookingProperty.ActiveVehicleTypeModel.ShowOriginPrice);

            // Tapping the code reopens the page. The after-use button must drop the code and bring
            // back the first estimate.
            AppFixture.Tap(code);
            AppFixture.WaitFor(() => AppFixture.Page is PromotionPage page && ((PromotionPageViewModel)page.BindingContext).DataSet?.Count > 0);
            AppFixture.Tap(Strings.SUsePromotionAfter);
            AppFixture.WaitFor(() => SessionStore.ActiveBooked.PromotionStore == null && Estimate(confirm) == before);
        }

        [Fact]
        public async Task BookingWithTheDestinationAtThePickupIsRefused()
        {
            AndroidDevice.SetLocation(10.7725, 106.698); // at Chợ Bến Thành
            using var server = await SignedInOnQuickBooking();
            // Pickup and destination are the same place, so Book on the confirmation must show the
            // same-route error and save no address history.
            var confirm = ConfirmTo("cho ben thanh", "Chợ Bến Thành");
            AppFixture.Tap(Strings.BookTaxiBtn);
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.ErrorSameRoute));
            Assert.Empty(AddressHistoryDao.GetAddressHistory()); // not booked
        }

        [Fact]
        public async Task QuickBookingOfAnUnregisteredUserOffersTheSignUp()
        {
            using var server = await SignedInOnQuickBooking();
            // The user is made inactive after sign-in and given a code. Quick booking must then
            // offer sign-up, clear the code and leave the vehicle type at All or at the route's
            // first type.
            SessionStore.User.IsActive = false;
            SessionStore.ActiveBooked.PromotionStore = new PromotionStore { Code = "WELCOME20" };
            AppFixture.Tap(Strings.QuickBooking);
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.BookCreateUserAlert));
            Assert.Null(SessionStore.ActiveBooked.PromotionStore);
            Assert.True(SessionStore.ActiveBooked.VehicleType.IsAll() || SessionStore.ActiveBooked.VehicleType == SessionStore.ActiveBooked.Route.VehicleTypes[0]);
        }

        [Fact]
        public void EachTypeIsEstimatedLessTheValidCodesDiscountWithItsSuggestedCode()
        {
            // Builds the session by hand without a backend (two types, a distance and prices) and
            // then reads the picker's data set.
            var active = SessionStore.ActiveBooked;
            var types = new List<VehicleType> { new VehicleType { VehicleId = 23, NameEn = "4-seat car" }, new VehicleType { VehicleId = 24, NameEn = "7-seat car" } };
            active.Route = new Route { VehicleTypes = types };
            active.DistanceAb = 3585;
            active.ChildPrices = new List<VehicleWithPriceV3>
            {
                new VehicleWithPriceV3 { CarType = 23, Price = 51000, ValueSale = 20000, SuggestSaleCode = "-20.000đ" },
                new VehicleWithPriceV3 { CarType = 24, Price = 15000, ValueSale = 20000 }
            };
            active.PromotionStore = new PromotionStore { Code = "WELCOME20", Status = PromotionStatus.Valid };
            var picker = new VehicleTypeViewModel().DataSet;
            // While the code is valid, ValueSale is subtracted: 51,000 − 20,000 = 31,000, and
            // 15,000 − 20,000 shows 0 rather than a negative. The original prices stay 51,000 and
            // 15,000.
            Assert.Equal(new[] { "31,000", "0" }, picker.Select(t => t.PriceEstimate.Text));
            Assert.Equal(new[] { "51,000", "15,000" }, picker.Select(t => t.OriginPrice));
            Assert.Equal("-20.000đ", picker[0].PromotionCode);
            // A DistanceAb of 3585 is shown as 3.6 in the distance text. Only the first type
            // carries a suggested code.
            Assert.Equal(string.Format(Strings.DistanceAb, "3.6"), picker[0].Distance);
            Assert.True(picker[0].ShowOriginPrice);

            // An expired code gives no discount: the estimate is the full 51,000 and the original
            // price is hidden.
            active.PromotionStore.Status = PromotionStatus.Expired;
            picker = new VehicleTypeViewModel().DataSet;
            Assert.Equal("51,000", picker[0].PriceEstimate.Text);
            Assert.False(picker[0].ShowOriginPrice);
            // The session is shared, so the promotion and prices are reset to keep them out of
            // later tests.
            active.ResetPromotion();
            active.ChildPrices = null;
        }
    }
}
