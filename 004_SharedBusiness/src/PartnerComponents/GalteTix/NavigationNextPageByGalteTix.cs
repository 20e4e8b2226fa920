/*
 * Supplies the GalteTix versions of the pages, popups, links and onboarding data that the shared
 * NavigationNextPage flow asks for, by overriding its hooks. Each override builds a new object on
 * every call and keeps no state, so the base class alone decides when and how often each one is
 * used. Sign-in and sign-up come from the JalbeTor2023 components, while booking, dashboard,
 * history, vehicle-type and no-car views use GalteTix types. Popups are opened through
 * LfPopupPage.Show.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Shared.Business.Components;
using Shared.Business.Components.Home.Confirm;
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Home.ViewCar.TcpProcess;
using Shared.Business.Components.Register;
using Shared.Business.PartnerComponents.JalbeTor2023.Book;
using Shared.Business.PartnerComponents.JalbeTor2023.Register;
using Shared.Business.PartnerComponents.JalbeTor2023.Rating;
using Shared.Business.PartnerComponents.GalteTix.Book;
using Shared.Business.PartnerComponents.GalteTix.Book.ViewCar;
using Shared.Business.PartnerComponents.GalteTix.Dashboard;
using Shared.Business.PartnerComponents.GalteTix.Dashboard.Telegram;
using Shared.Business.PartnerComponents.GalteTix.History;
using Shared.Business.Resources;
using Shared.Connect.Controller.OrderTrip;
using Shared.Connect.Http;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.PartnerComponents.GalteTix
{
	public class NavigationNextPageByGalteTix : NavigationNextPage
	{
		/// <summary>
		/// A new fragment is built for each call and bound to the view model passed in, so
		/// fragments are not shared between pages.
		/// </summary>
		public override NextFragment GetBookNextFragment(IPageViewModel pageViewModel)
		{
			return new Book.NextFragmentGalteTix(pageViewModel);
		}

		/// <summary>
		/// Sign-in and sign-up reuse the JalbeTor pages; phoneNumber may be null here, since it
		/// defaults to null.
		/// </summary>
		public override Page GetSignInPage(string phoneNumber = null)
		{
			return new SignInJalbeTorPage(phoneNumber);
		}

        public override Page GetHomeDashboardTabPage()
        {
	        return new HomeDashboardSfTabPageGalteTix();
        }

		/// <summary>
		/// Being async void, callers cannot await this, so control returns to them at the first
		/// await, before the popup has finished.
		/// </summary>
		public override async void ShowThankPopup(TripResource resource = null)
        {
	        var param = new NotifyPageParam()
	        {
		        Title = Strings.ThankYouTitle,
		        Content = Strings.ThankYouContent,
		        Icon = "\uF058"
	        };

	        await LfPopupPage.Show(new NotifyPagePopup(param));
        }

        /// <summary>
        /// The popup is built without the prices list, so it shows the same content whatever prices
        /// are passed.
        /// </summary>
        public override async Task ShowVehicleNotEnoughWalletPopup(List<CheckBeforeBookOrderItem> prices)
        {
	        await LfPopupPage.Show(new WalletNotEnoughPopup());
        }

        /// <summary>
        /// Only tcpProcess is handed to the popup; the string argument does not reach it.
        /// </summary>
        public override async Task ShowNoCarPopup(ViewCarTcpProcess tcpProcess, string str)
        {
	        await LfPopupPage.Show(new NoCarPopupGalteTix(tcpProcess));
        }
		
        public override Page GetSignUpPage(string phoneNumber)
        {
	        return new SignUpJalbeTorPage(phoneNumber);
        }

        public override Page GetValidateSmsPage()
        {
	        return new ValidateSmsV2Page();
        }

        /// <summary>
        /// This link is read from ConfigSystem on each access, while AdminExternalLink below is a
        /// fixed literal.
        /// </summary>
        public override string ElectronicContactLink => ConfigSystem.ElectronicContactNewLink;

        public override string AdminExternalLink => "https://app.partner-portal.example/";


        protected override PopupPage GetVehicleTypePopup(VehicleTypeParam param)
        {
	        return new VehicleTypePopupGalteTix(param);
        }

        public override List<OverviewItem> GetOverviewItemDefault()
        {
	        // Entries run from BoardingTitle5 down to BoardingTitle1, so the fifth title and image
	        // come first in the returned list.
	        return new List<OverviewItem>()
	        {
		        new OverviewItem() { Title = Strings.BoardingTitle5, ImageUrl = "OnBoarding_05.png" },
		        new OverviewItem() { Title = Strings.BoardingTitle4, ImageUrl = "OnBoarding_04.png" },
		        new OverviewItem() { Title = Strings.BoardingTitle3, ImageUrl = "OnBoarding_03.png" },
		        new OverviewItem() { Title = Strings.BoardingTitle2, ImageUrl = "OnBoarding_02.png" },
		        new OverviewItem() { Title = Strings.BoardingTitle1, ImageUrl = "OnBoarding_01.png" },
	        };
        }

        public override Layout<View> GetDashboardHistoryTabView(bool isVisibleHeader)
        {
	        // isVisibleHeader is passed straight through, and the view's second constructor
	        // argument is always null here.
	        return new HistoryTabViewGalteTix(isVisibleHeader, null);
        }
    }

    
}
