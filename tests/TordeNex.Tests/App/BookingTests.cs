/*
 * Exercises the old-layout booking page of the shared app. The first location fix sets the pickup
 * pin and camera, and tapping that pin opens the confirm fragment. The back key returns to a
 * booking fragment, vehicle taps show and hide a fare table, and route tabs swap the vehicle list.
 * The booking state lives in SessionStore.ActiveBooked, which the tests both read and set
 * directly. Page waits for the main page before casting its view model, and Fragment waits until
 * the page's FragmentViewModel has the wanted type.
 */
using System.Linq;
using System.Threading;
using Android.App;
using Shared.Business.Components.Branch.OldUI.Book;
using Shared.Business.Components.Branch.OldUI.Confirm;
using Shared.Business.Components.Home.Main;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Data;
using TordeNex.AndroidHost;
using Xunit;

namespace TordeNex.Tests.App
{
    /// <summary>The main booking page of the old layout: the first fix, route tabs, vehicles and fares, the confirm fragment.</summary>
    [Collection("App")]
    public class BookingTests
    {
        public BookingTests(AppFixture app)
        {
            AppFixture.PhoneOnline();
            UserDao.DeleteAll();
            // An active user in the repository makes a restart open the main booking page rather
            // than sign-in.
            BaseRepository.Instance.Add(new User { Phone = "0900000001", IsActive = true });
        }

        private static BookingPageViewModel Page()
        {
            AppFixture.WaitFor(() => AppFixture.Page.Title == StringExtended.AppName);
            return (BookingPageViewModel)AppFixture.Page.BindingContext;
        }

        /// <summary>
        /// The fragment view model changes without a page change, so the wait is on its type and
        /// not on a title.
        /// </summary>
        private static T Fragment<T>(BookingPageViewModel page) where T : MainViewModel
        {
            AppFixture.WaitFor(() => page.FragmentViewModel is T);
            return (T)page.FragmentViewModel;
        }

        [Fact]
        public async System.Threading.Tasks.Task FirstFixSetsThePickupAndATapOnItsPinOpensTheConfirmFragment()
        {
            AndroidDevice.SetLocation(10.7726, 106.6981);
            // SignedIn restarts the app, so the fix set just before it is the app's first fix.
            using var server = await AppFixture.SignedIn("0900000001"); // the price check needs an account
            var page = Page();
            var booking = Fragment<BookingFragmentOldUiViewModel>(page);
            AppFixture.WaitFor(() => booking.Property.FromAddressVm.Text?.Contains("Lê Lợi") == true);
            // Compares to four decimals, since the pin position need not equal the fix exactly.
            Assert.Equal(10.7726, Assert.Single(page.MapManager.MapView.Pins).Position.Latitude, 4);
            Assert.Equal(10.7726, page.MapManager.MapView.CameraPosition.Target.Latitude, 4);
            AndroidDevice.SetLocation(10.7800, 106.7000);
            Thread.Sleep(500);
            // A later fix only moves the device; the single pin stays at the first fix.
            Assert.Equal(10.7726, Assert.Single(page.MapManager.MapView.Pins).Position.Latitude, 4); // only the first fix sets the pickup

            // Sets the destination directly in the shared booking state, without picking an
            // address.
            SessionStore.ActiveBooked.DstAddress = new Shared.Business.Models.BaAddress { Lat = 10.78f, Lng = 106.7f, FormattedAddress = "Nhà thờ Đức Bà" };
            AppFixture.Tap("StartMarkerId");
            var confirm = Fragment<ConfirmFragmentOldUiViewModel>(page);
            Assert.Equal(booking.Property.FromAddressVm.Text, confirm.FromAddress);
            // The confirm fragment preselects the route's first vehicle type.
            Assert.Equal(SessionStore.ActiveBooked.Route.VehicleTypes[0].VehicleId, confirm.ActiveVehicleTypeModel.VehicleType.VehicleId);
            Assert.True(confirm.IsClearToAddress);
            AppFixture.WaitFor(() => SessionStore.ActiveBooked.DistanceAb > 0); // measured by the backend's price check
            // The estimate shows DistanceAb in kilometres to one decimal, so a distance of 1500 m
            // reads "1.5".
            AppFixture.WaitFor(() => confirm.DistanceEstimate == string.Format(Strings.DistanceEstimate, (SessionStore.ActiveBooked.DistanceAb / 1000.0).ToString("0.0")));
            // The right-hand command clears the destination, and the estimate falls back to zero.
            AndroidDevice.RunOnMain(() => confirm.RightToAddressCommand.Execute(null));
            Assert.Null(confirm.ToAddress);
            Assert.Equal(string.Format(Strings.DistanceEstimate, 0), confirm.DistanceEstimate);

            // The back key returns to a new booking fragment; the pickup moved to my location keeps one pin.
            AndroidDevice.Back();
            Fragment<BookingFragmentOldUiViewModel>(page);
            // This icon moves the pickup to the device's current location, the second fix; the map
            // must still hold a single pin afterwards.
            AppFixture.Tap("icon f601");
            AppFixture.WaitFor(() => page.MapManager.MapView.Pins.Any(p => System.Math.Abs(p.Position.Latitude - 10.78) < 1e-4));
            Assert.Single(page.MapManager.MapView.Pins);

            // Opened again with a distance already measured (and no destination to measure), it shows it in kilometres.
            SessionStore.ActiveBooked.DistanceAb = 2350;
            AppFixture.Tap("StartMarkerId");
            confirm = Fragment<ConfirmFragmentOldUiViewModel>(page);
            Assert.Equal(string.Format(Strings.DistanceEstimate, 2.35.ToString("0.0")), confirm.DistanceEstimate);
        }

        [Fact]
        public void SecondTapOnAVehicleShowsItsFareAndARouteTabChangesTheVehicles()
        {
            // The server is started before the restart, so the app's startup sync reaches it.
            using var server = AppFixture.StartServer();
            AndroidDevice.SetLocation(10.7726, 106.6981);
            AppFixture.Restart();
            var booking = Fragment<BookingFragmentOldUiViewModel>(Page());
            // Chooses the first vehicle that has a price for the active company, so a fare table
            // can be shown.
            var vehicle = booking.VehicleTypeList.First(v => booking.GetPrice(v, SessionStore.ActiveBooked.Company) != null);
            // Tapping another vehicle first makes the next tap a first selection; only a second
            // tap on the same vehicle shows its fare.
            AppFixture.Tap(booking.VehicleTypeList.First(v => v != vehicle).VehicleName);
            AppFixture.Tap(vehicle.VehicleName);
            Assert.False(booking.IsVisiblePrice);
            AppFixture.Tap(vehicle.VehicleName);
            Assert.True(booking.IsVisiblePrice);
            var price = booking.GetPrice(vehicle, SessionStore.ActiveBooked.Company).PriceJsonResult;
            PriceTableViewModel table = null;
            PriceTable view = null;
            // The table is found among the page's elements on the main thread; its binding context
            // holds the formatted fare.
            AndroidDevice.RunOnMain(() => table = (PriceTableViewModel)(view = TextScreen.Elements(AppFixture.Page).OfType<PriceTable>().Single()).BindingContext);
            Assert.Equal(string.Format(Strings.BookCarinfoPriceOpenDetail, Shared.Business.Utils.FormatNumber(price.PriceOpen)), table.PriceOpen);
            // Its Data bound and cleared again (as the vehicle strip's table is) keeps the fare shown.
            AndroidDevice.RunOnMain(() => { view.Data = booking.GetPrice(vehicle, SessionStore.ActiveBooked.Company); view.Data = null; });
            Assert.Equal(string.Format(Strings.BookCarinfoPriceOpenDetail, Shared.Business.Utils.FormatNumber(price.PriceOpen)), table.PriceOpen);
            // Distance steps are shown in kilometres: steps from 2000 m to 10000 m appear as 2 and
            // 10.
            Assert.Equal(string.Format(Strings.BookCarinfoPriceStepNextFrom, price.DistanceLevel1From / 1000d, price.DistanceLevel1To / 1000d), table.DistanceLevel1);

            var taxis = booking.VehicleTypeList.Select(v => v.VehicleName).ToList();
            // Any route of the active region other than the current one; the region must have at
            // least two.
            var other = SessionStore.ActiveBooked.ActiveRegion.Routes.First(r => r.RouteId != SessionStore.ActiveBooked.Route.RouteId);

            // The tab label follows the app language, which GetDefaultStrings picks between the
            // two names.
            AppFixture.Tap(SessionStore.GetDefaultStrings(other.RouteNameVi, other.RouteNameEn));
            Assert.Equal(other.RouteId, SessionStore.ActiveBooked.Route.RouteId);
            Assert.NotEqual(taxis, booking.VehicleTypeList.Select(v => v.VehicleName).ToList());
        }
    }
}
