using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Shared.Business.Components.Branch.OldUI.Main;
using Shared.Business.Components.Home.Confirm;
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Home.ViewCar.TcpProcess;
using Shared.Business.Components.Register;
using Shared.Business.Config;
using Shared.Business.Resources;
using Shared.Connect.Controller.OrderTrip;
using Shared.Connect.Http;
using Shared.Core.Dialog;
using Xamarin.Forms;

namespace Shared.Business.Components
{
    /// <summary>
    /// The pages the app moves on to; a partner theme overrides the ones it replaces
    /// (PageMap.NavigationNextPage holds the one chosen at start).
    /// </summary>
    public class NavigationNextPage
    {
        public virtual Page GetSignInPage(string phoneNumber = null)
        {
            return new SignInPage(phoneNumber);
        }

        /// <summary>The main booking page (the map and drawer of every style; its next-fragment strategy differs).</summary>
        public virtual Page GetMainBookingPage()
        {
            return new BookingPageOfOldUi();
        }

        /// <summary>The booking page's strategy for its next fragment: the old layout's, else the shared one.</summary>
        public virtual NextFragment GetBookNextFragment(IPageViewModel pageViewModel)
        {
            return AppThemeConfigUtils.IsOldUi ? new NextFragmentOldUi((BookingPageViewModel)pageViewModel) : new NextFragment(pageViewModel);
        }

        public virtual Page GetSignUpPage(string phoneNumber)
        {
            return new SignUpPage(phoneNumber);
        }

        public virtual Page GetValidateSmsPage()
        {
            return new ValidateSmsV2Page();
        }

        /// <summary>The home dashboard: an empty page named for it.</summary>
        public virtual Page GetHomeDashboardTabPage()
        {
            return new ContentPage { Title = "Home" };
        }

        /// <summary>The history tab of the dashboard: the customer's trips.</summary>
        public virtual Layout<View> GetDashboardHistoryTabView(bool isVisibleHeader)
        {
            return new History.HistoryView(isVisibleHeader);
        }

        /// <summary>The onboarding slides; the default app has none of its own here.</summary>
        public virtual List<OverviewItem> GetOverviewItemDefault()
        {
            return new List<OverviewItem>();
        }

        /// <summary>The thank-you after a trip: a one-button dialog with the thank-you text.</summary>
        public virtual async void ShowThankPopup(TripResource resource = null)
        {
            await UnitDialog.Get().SetMessage(Strings.ThankYouContent).Show();
        }

        /// <summary>The wallet cannot pay for the vehicle types priced: a one-button dialog saying so.</summary>
        public virtual async Task ShowVehicleNotEnoughWalletPopup(List<CheckBeforeBookOrderItem> prices)
        {
            await UnitDialog.Get().SetMessage(Strings.WalletNotEnough).Show();
        }

        /// <summary>No car took the booking: the no-car path of the booking's kind (people or goods).</summary>
        public virtual Task ShowNoCarPopup(ViewCarTcpProcess tcpProcess, string str)
        {
            tcpProcess.ShowCancelBookingWhenNoCar(str);
            return Task.CompletedTask;
        }

        /// <summary>The vehicle-type picker.</summary>
        protected virtual PopupPage GetVehicleTypePopup(VehicleTypeParam param)
        {
            return new VehicleTypePopup(param);
        }

        public async void ShowVehicleTypePopup(VehicleTypeParam param)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(GetVehicleTypePopup(param));
        }

        /// <summary>The electronic-contact web link; nothing gives the default app one, so empty.</summary>
        public virtual string ElectronicContactLink => string.Empty;

        /// <summary>The admin web link: the config's Admin web domain.</summary>
        public virtual string AdminExternalLink => ConfigParam.Admin;
    }
}
