/*
 * Checks the pages opened from the booking page's drawer: support topics, trip history and the
 * member card. Each test either restarts the app against the fake backend or signs in through
 * AppFixture.SignedIn, then reads the page's view model. Open pushes the support page over the
 * booking page and waits for its load to end, so a test sees the final list or message. The
 * constructor resets the state shared across the App collection: phone online, device location,
 * and one active user. Network loss is simulated through AndroidDevice.NetworkAvailable and
 * restored at the end of the test that changes it.
 */
using System.Linq;
using System.Threading;
using Android.App;
using Shared.Business.Components.Support;
using Shared.Business.Form;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Data;
using TordeNex.AndroidHost;
using Xunit;

namespace TordeNex.Tests.App
{
    /// <summary>The support topics (GetCustomerHelper), the member card (CustGetCardDetail) and the trip history (OnlineHistoryV3), which the booking page's drawer opens.</summary>
    [Collection("App")]
    public class SupportTests
    {
        public SupportTests(AppFixture app)
        {
            AppFixture.PhoneOnline();
            AndroidDevice.SetLocation(10.7726, 106.6981);
            UserDao.DeleteAll();
            // A single active user, whatever earlier tests stored.
            BaseRepository.Instance.Add(new User { Phone = "0900000001", IsActive = true });
        }

        private static SupportViewModel Open()
        {
            // The support page is pushed only once the booking page is up.
            AppFixture.WaitFor(() => AppFixture.Page.Title == Shared.Business.Resources.StringExtended.AppName);
            AndroidDevice.RunOnMain(() => AppFixture.App.MainPage.Navigation.PushAsync(new SupportPage()));
            AppFixture.WaitFor(() => AppFixture.Page is SupportPage);
            var support = (SupportViewModel)AppFixture.Page.BindingContext;
            // IsRefreshing turns false when loading ends, whether the load succeeded or failed.
            AppFixture.WaitFor(() => !support.IsRefreshing);
            return support;
        }

        [Fact]
        public void TopicsComeFromTheServerAndATapOpensItsHelpPageWithoutNetworkTheyDoNot()
        {
            using var server = AppFixture.StartServer();
            AppFixture.Restart();
            var support = Open();
            Assert.Equal(new[] { "Booking a ride", "Payment" }, support.DataSet.Select(t => t.Title));
            AndroidDevice.RunOnMain(() => Assert.True(TextScreen.Tap("Payment")));
            AppFixture.WaitFor(() => AppFixture.Page is WebViewPage);
            // The rendered web view is expected to show the help file's address on the backend and
            // the file's text.
            AndroidDevice.RunOnMain(() => Assert.Contains($"(web {server.BaseUrl}files/help_payment.txt)\n    Payment: pay the driver", TextScreen.Render()));

            AndroidDevice.RunOnMain(() => AppFixture.App.MainPage.Navigation.PopToRootAsync());
            // Without network the page is reopened. The expected result is an empty list and the
            // no-network message, with no topics.
            AndroidDevice.NetworkAvailable = false;
            support = Open();
            Assert.Empty(support.DataSet);
            Assert.Equal(Shared.Core.Resources.Strings.NotNetwork, support.Message);
            // Restored so that later tests in the collection have network.
            AndroidDevice.NetworkAvailable = true;
        }

        [Fact]
        public async System.Threading.Tasks.Task HistoryListsTheTripsNewestFirstAndDeleteHidesOne()
        {
            using var server = await AppFixture.SignedIn("0900000001");
            Shared.Business.Components.History.HistoryViewModel history = null;
            // The history tab view is built on the main thread, and its view model loads the
            // trips.
            AndroidDevice.RunOnMain(() => history = (Shared.Business.Components.History.HistoryViewModel)Shared.Business.Components.PageMap.NavigationNextPage.GetDashboardHistoryTabView(true).BindingContext);
            AppFixture.WaitFor(() => history.DataSet?.Count == 3);
            Assert.Equal(new[] { "TN-A3", "TN-A2", "TN-A1" }, history.DataSet.Select(t => t.BookCode));
            // Deleting the newest trip leaves the other two.
            AndroidDevice.RunOnMain(() => history.DeleteCommand.Execute(history.DataSet[0]));
            AppFixture.WaitFor(() => history.DataSet.Count == 2);
        }

        [Fact]
        public async System.Threading.Tasks.Task DrawerListsTheHistoryMemberCardAndSupportAndEachOpensItsPageOverBooking()
        {
            using var server = await AppFixture.SignedIn("0900000001");
            foreach (var name in new[] { Shared.Business.Resources.Strings.HistoryTitle, Shared.Business.Resources.Strings.MemberCardTitle, Shared.Business.Resources.Strings.SSupport })
            {
                // The icon f0c9 opens the drawer, and then the entry with that title is tapped.
                AppFixture.Tap("icon f0c9");
                AppFixture.Tap(name);
                AppFixture.WaitFor(() => AppFixture.Page.Title == name);
                // Back from each page must land on the booking page before the next entry is
                // tried.
                AndroidDevice.Back();
                AppFixture.WaitFor(() => AppFixture.Page.Title == Shared.Business.Resources.StringExtended.AppName);
                AndroidDevice.RunOnMain(() => Assert.DoesNotContain(name, TextScreen.Render())); // the drawer closed
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task MemberCardShowsItsBalanceAndPaymentsNewestFirstAndAnUnknownSerialIsSaid()
        {
            using var server = await AppFixture.SignedIn("0900000001");
            AndroidDevice.RunOnMain(() => AppFixture.App.MainPage.Navigation.PushAsync(new Shared.Business.Components.MemberCard.MemberCardPage()));
            AppFixture.WaitFor(() => AppFixture.Page is Shared.Business.Components.MemberCard.MemberCardPage);
            var card = (Shared.Business.Components.MemberCard.MemberCardViewModel)AppFixture.Page.BindingContext;

            // The serial is typed into the field labelled MemberCardSerial and sent with the
            // confirm button.
            AndroidDevice.RunOnMain(() => TextScreen.Type(Shared.Business.Resources.Strings.MemberCardSerial + " TNC-0001"));
            AndroidDevice.RunOnMain(() => Assert.True(TextScreen.Tap(Shared.Business.Resources.Strings.BtnConfirm)));
            AppFixture.WaitFor(() => card.DataSet?.Count == 5);
            Assert.Equal("Nguyen Van A", card.CardName);
            Assert.Equal("Trip TN-A3", card.DataSet[0].Note); // newest first
            var failed = card.DataSet.Single(r => r.Status == Shared.Connect.Http.CardStatus.Fail);
            // A failed payment is coloured Second, and the newest row shown here is coloured
            // Primary.
            Assert.Equal(Shared.Core.Resources.Colors.Second, failed.ColorStatus);
            Assert.Equal(Shared.Core.Resources.Colors.Primary, card.DataSet[0].ColorStatus);

            // The second confirm is sent 600 ms after the first.
            Thread.Sleep(600);
            AndroidDevice.RunOnMain(() => TextScreen.Type(Shared.Business.Resources.Strings.MemberCardSerial + " TNC-0002")); // another customer's card
            AndroidDevice.RunOnMain(() => Assert.True(TextScreen.Tap(Shared.Business.Resources.Strings.BtnConfirm)));
            // The unknown serial is expected to clear the rows and set a message.
            AppFixture.WaitFor(() => card.DataSet.Count == 0 && !string.IsNullOrEmpty(card.Message));
        }
    }
}
