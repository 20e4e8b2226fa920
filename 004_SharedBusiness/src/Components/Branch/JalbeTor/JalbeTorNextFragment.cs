/*
 * Provides the booking-page variant that filters companies by motorbike routes, shows a
 * company-picker button at the top right, builds a booking button that also shows a time, and
 * creates the matching view-car TCP process. The constructor gathers motorbike routes from every
 * session region. CompaniesByActiveRoute then returns either the companies owning those routes,
 * when the active booked route is one of them, or the companies owning none. The picker button
 * calls the page's current NextFragment only when tapped, so the list matches the route active at
 * that moment.
 */
using System.Collections.Generic;
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Home.ViewCar.TcpProcess;
using Shared.Business.Config;
using Shared.Business.Models;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Branch.JalbeTor
{
    public class JalbeTorNextFragment : NextFragment
    {
        /// <summary>
        /// Holds at most one route per region, because each region contributes only its first
        /// motorbike route; the capacity of 1 only sets the starting size.
        /// </summary>
        private readonly List<Route> _routeMotorBike;

        /// <summary>
        /// Null until the first call that needs the non-motorbike list.
        /// </summary>
        private List<Company> _companyNotMotorBike;

        public JalbeTorNextFragment(IPageViewModel pageViewModel) : base(pageViewModel)
        {
            _routeMotorBike = new List<Route>(1);

            foreach (var pair in SessionStore.Current.Regions)
            {
                // Find stops at the first match, so a second motorbike route in the same region is
                // ignored.
                var route = pair.Value.Routes.Find(r => r.RouteOption.RouteActionType == RouteActionType.MotorBike);
                if (route != null)
                {
                    _routeMotorBike.Add(route);
                }
            }
        }

        /// <summary>
        /// Hãng xe có ảnh hưởng của tuyến xe
        /// </summary>
        /// <returns>Danh các hãng xe</returns>
        public override List<Company> CompaniesByActiveRoute()
        {
            // With no motorbike route in any region, the session's company list is returned
            // unfiltered.
            if (_routeMotorBike.Count == 0)
            {
                return SessionStore.Current.Companies;
            }

            // If no route is booked, the null RouteId matches nothing, so the non-motorbike list
            // is returned below.
            var routeActive = _routeMotorBike.Find(r => r.RouteId == SessionStore.ActiveBooked.Route?.RouteId);

            if (routeActive != null)
            {
                // A new list is built on each call. Example: motorbike routes owned by companies 5
                // and 7, and session companies with keys 5, 7 and 9, give 5 and 7.
                return SessionStore.Current.Companies.FindAll(company => _routeMotorBike.Find(r => r.CompanyId == company.CompanyKey) != null);
            }

            // The result is cached on first use and never refreshed, so later changes to
            // SessionStore.Current.Companies are not reflected. A company passes if no motorbike
            // route belongs to it.
            return _companyNotMotorBike ?? (_companyNotMotorBike = SessionStore.Current.Companies.FindAll(company => _routeMotorBike.Find(r => r.CompanyId == company.CompanyKey) == null));
        }

        public override ViewCarTcpProcess CreateViewCarTcpProcess(BookingPageViewModel model)
        {
            return new ViewCarTcpProcessJalbeTor(model);
        }

        public override View BookingTopRightView
        {
            get
            {
                // Without an active route no picker button is shown at all.
                if (SessionStore.ActiveBooked.Route == null)
                {
                    return null;
                }

                // The button stays hidden unless the SELECT_FAVORITE_COMPANY flag is on and the
                // active route is neither motorbike nor delivery.
                var selectCompanyButton = new SelectCompanyButton(() => IPageViewModel.NextFragment.CompaniesByActiveRoute())
                {
                    Padding = new Thickness(3),
                    BackgroundColor = Color.White,
                    BorderColor = Colors.Primary,
                    BorderWidth = 2,
                    CornerRadius = 8,
                    IsVisible = ConfigParam.GetBoolean("SELECT_FAVORITE_COMPANY") && !RouteUtils.IsActiveMotorBike && !RouteUtils.IsDelivery
                };

                return selectCompanyButton;
            }
        }

        public override View CreateBookingButtonView(LabelLabelViewModel<string, string, View> viewModel)
        {
            var buttonView = new BookingButtonWithTime();
            buttonView.SetBinding(BookingButtonWithTime.TextProperty, "Text");
            buttonView.SetBinding(BookingButtonWithTime.CommandProperty, "Command");
            // The view model's Title feeds the time slot of the button, not its caption.
            buttonView.SetBinding(BookingButtonWithTime.TimeProperty, "Title");
            buttonView.BindingContext = viewModel;

            return buttonView;
        }
    }
}
