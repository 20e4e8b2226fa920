using Shared.Business.Components.Home.Book;
using System.Collections.Generic;
using Shared.Business.Components.Home.Confirm;
using Shared.Business.Storage.Bo;
using Shared.Core.MVVM;
using Xamarin.Forms;

namespace Shared.Business.Components.Home.Main
{
    /// <summary>
    /// The booking page's strategy for the fragment it shows next (a theme derives its own;
    /// NavigationNextPage.GetBookNextFragment picks it): the quick-booking fragment, then the
    /// one-screen confirmation.
    /// </summary>
    public partial class NextFragment
    {
        public NextFragment(IPageViewModel pageViewModel)
        {
            IPageViewModel = pageViewModel;
        }

        /// <summary>The page this strategy drives.</summary>
        public IPageViewModel IPageViewModel { get; }

        /// <summary>The kind of trip the booking button makes (taxi or delivery).</summary>
        public NextRoute NextRoute { get; set; }

        /// <summary>The pick-up and quick-booking fragment.</summary>
        public virtual void ShowBookingFragment(BookingFragmentNavigationType navigationType)
        {
            IPageViewModel.ShowView(new BookingNowFragment(), null);
        }

        /// <summary>The booking confirmation fragment.</summary>
        public virtual void ShowConfirmFragment(ConfirmFragmentParam param)
        {
            IPageViewModel.ShowView(new BookingConfirmFragment(BookingFragmentNavigationType.Load), param);
        }

        /// <summary>The car search of the booking made.</summary>
        public virtual void ShowViewCarFragment()
        {
            IPageViewModel.ShowView(new ViewCar.ViewCarFragment(), null);
        }

        /// <summary>The booking's TCP conversation (a theme may derive its own).</summary>
        public virtual ViewCar.TcpProcess.ViewCarTcpProcess CreateViewCarTcpProcess(BookingPageViewModel model)
        {
            return new ViewCar.TcpProcess.ViewCarTcpProcess(model);
        }

        /// <summary>The companies that serve the active route: the active region's.</summary>
        public virtual List<Company> CompaniesByActiveRoute()
        {
            var company = Storage.SessionStore.ActiveBooked.Company;
            return company == null ? new List<Company>() : new List<Company> { company };
        }

        public void SetTaxiRoute(BookingPageViewModel pageViewModel)
        {
            NextRoute = new NextRoute(pageViewModel, false);
        }

        public void SetDeliveryRoute(BookingPageViewModel pageViewModel)
        {
            NextRoute = new NextRoute(pageViewModel, true);
        }

        /// <summary>A view over the top right of the booking map (a theme's; none by default).</summary>
        public virtual View BookingTopRightView => null;

        /// <summary>A view of the booking button of its own (a theme's); none: the fragment's own button.</summary>
        public virtual View CreateBookingButtonView(LabelLabelViewModel<string, string, View> viewModel)
        {
            return null;
        }
    }

    /// <summary>The kind of trip the booking page makes: a ride or a delivery.</summary>
    public class NextRoute
    {
        public NextRoute(BookingPageViewModel pageViewModel, bool isDelivery = false)
        {
            PageViewModel = pageViewModel;
            IsDelivery = isDelivery;
        }

        public BookingPageViewModel PageViewModel { get; }

        public bool IsDelivery { get; }
    }
}
