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
    /// <summary>The support topics (GetCustomerHelper), on a page of their own that no menu of the app opens.</summary>
    [Collection("App")]
    public class SupportTests
    {
        public SupportTests(AppFixture app)
        {
            AndroidDevice.NetworkAvailable = true;
            AndroidDevice.Grant("android.permission.ACCESS_FINE_LOCATION", "android.permission.ACCESS_COARSE_LOCATION");
            AndroidDevice.SetLocation(10.7726, 106.6981);
            UserDao.DeleteAll();
            BaseRepository.Instance.Add(new User { Phone = "0900000001", IsActive = true });
        }

        private static SupportViewModel Open()
        {
            AppFixture.WaitFor(() => AppFixture.Page.Title == Shared.Business.Resources.StringExtended.AppName);
            AndroidDevice.RunOnMain(() => AppFixture.App.MainPage.Navigation.PushAsync(new SupportPage()));
            AppFixture.WaitFor(() => AppFixture.Page is SupportPage);
            var support = (SupportViewModel)AppFixture.Page.BindingContext;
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
            Assert.Equal(server.BaseUrl + "files/help_payment.txt", ((WebViewPage)AppFixture.Page).Param.WebUrl);

            AndroidDevice.RunOnMain(() => AppFixture.App.MainPage.Navigation.PopToRootAsync());
            AndroidDevice.NetworkAvailable = false;
            support = Open();
            Assert.Empty(support.DataSet);
            Assert.Equal(Shared.Core.Resources.Strings.NotNetwork, support.Message);
            AndroidDevice.NetworkAvailable = true;
        }
    }
}
