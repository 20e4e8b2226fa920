/*
 * Handles the case where no car is found, and builds the list of favorite company ids used for the
 * search. GetFavCompany fills _favCompany, and CancelBookingWhenNoCar reads it to pick one of two
 * dialogs. One offers leaving or booking again with any company. The other offers leaving,
 * retrying favorites, or trying other companies. Choosing another company sets
 * IsRetryOtherCompany, so the next GetFavCompany returns an empty list; retrying favorites clears
 * that flag again.
 */
using System.Collections.Generic;
using Shared.Business.Components.Home.Main;
using Shared.Business.Components.Home.ViewCar.TcpProcess;
using Shared.Business.Config;
using Shared.Business.Models;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Core.Dialog;
using Shared.Connect.Tcp.Reader;
using Shared.Core.Extender;

namespace Shared.Business.Components.Branch.JalbeTor
{
    public class ViewCarTcpProcessJalbeTor : ViewCarTcpProcess
    {
        /// <summary>
        /// Null until GetFavCompany runs, and replaced with a new list on each call.
        /// </summary>
        private List<int> _favCompany;

        public ViewCarTcpProcessJalbeTor(BookingPageViewModel viewModel) : base(viewModel)
        {
        }

        protected override void CancelBookingWhenNoCar(OperatorCancelMessage2151 cancelMessage = null)
        {
            // True when any top-level company, meaning one whose ParentId is 0, has a type other
            // than Normal.
            var hasFilterCompany = SessionStore.Current.Companies.Find
                                 (company => company.CompanyType != Constant.CompanyType.Normal && company.ParentId == FavoriteCompanyViewModel.ParentId) != null;

            // The favorite dialog appears only when no top-level company is marked and the last
            // search sent at least one favorite id; this includes the case where GetFavCompany has
            // not run yet.
            if (hasFilterCompany || _favCompany == null || _favCompany.Count == 0)
            {
                CancelBookingWhenNoCarWithAll(cancelMessage);
                return;
            }

            CancelBookingWhenNoCarWithFavorite();
        }

        private async void CancelBookingWhenNoCarWithAll(OperatorCancelMessage2151 cancelMessage = null)
        {
            // A non-blank operator message wins; otherwise the text is built from the booked
            // company's Reputation.
            var message = !string.IsNullOrWhiteSpace(cancelMessage?.Message)
                ? cancelMessage.Message
                : string.Format(Strings.ReLoginFailOperatorCancelNotCarInfo, ActiveBooked.Company.Reputation);

            // Any open popups are closed before this dialog is shown.
            await AbstractPopup.DismissAll();

            await PairDialog.Get()
                .SetCloseWhenBackgroundIsClicked(false)
                .SetMessage(message)
                .SetCancelLabel(Strings.BtnOut)
                .SetCancelAction(popup => ShowBookTaxiFragment())
                .SetAcceptLabel(Strings.BtnBookAgain)
                .SetAcceptAction(popup => BookOtherCompany())
                .Show();
        }

        private async void CancelBookingWhenNoCarWithFavorite()
        {
            await TripleDialog.Get()
                .SetCloseWhenBackgroundIsClicked(false)
                .SetHorizontal(false)
                .SetMessage(Strings.NoCarWithFavoriteCompany)
                .SetAskLabel(Strings.BtnOut)
                .SetAskAction(popup => ShowBookTaxiFragment())
                .SetCancelLabel(Strings.BtnBookFavoriteCompany)
                .SetCancelAction(popup => RetryFavoriteCompany())
                .SetAcceptLabel(Strings.BtnBookOtherCompany)
                .SetAcceptAction(popup => RetryOtherCompany()).Show();
        }

        private void BookOtherCompany()
        {
            // The promotion is dropped before booking with any company.
            ActiveBooked.ResetPromotion();
            ActiveBooked.IsRetryOtherCompany = true;
            RetryBooking(false, true);
        }

        private void RetryFavoriteCompany()
        {
            // Clearing the flag lets the next GetFavCompany rebuild the favorite list.
            ActiveBooked.IsRetryOtherCompany = false;
            RetryBooking(false, false);
        }

        private async void RetryOtherCompany()
        {
            // With a valid promotion, the user must first accept that the code will not apply to
            // this trip; choosing Out returns to the taxi booking fragment instead.
            if (ActiveBooked.IsValidPromotion())
            {
                var message = Strings.PromotionCodeNotApplyTrip.Formats(ActiveBooked.PromotionStore.Code);
                await PairDialog.Get()
                   .SetCloseWhenBackgroundIsClicked(false)
                   .SetMessage(message)
                   .SetCancelLabel(Strings.BtnOut)
                   .SetCancelAction(popup => ShowBookTaxiFragment())
                   .SetAcceptLabel(Shared.Core.Resources.Strings.BtnOk)
                   .SetAcceptAction(popup => BookOtherCompany())
                   .Show();
            }
            else
            {
                BookOtherCompany();
            }
        }

        public override List<int> GetFavCompany()
        {
            _favCompany = new List<int>();

            // A retry with other companies sends an empty favorite list.
            if (ActiveBooked.IsRetryOtherCompany)
            {
                return _favCompany;
            }

            // cho phép dùng khuyến mại để tìm kiếm xe có ưu đãi
            if (ConfigParam.GetBoolean("DISCOVERY_PROMOTION") && ActiveBooked.IsValidPromotion())
            {
                // With promotion discovery on, the ids come from the booking's own favorite list,
                // and a null or empty list leaves the result empty.
                if (ActiveBooked.CompanyIdsFavorite != null && ActiveBooked.CompanyIdsFavorite.Count > 0)
                {
                    ActiveBooked.CompanyIdsFavorite.ForEach(i => _favCompany.Add(i));
                }
            }
            else
            {
                // Otherwise the ids are the keys of the route-filtered companies whose type is
                // Favorite. Example: companies 3 (Favorite) and 4 (Normal) give [3].
                BookingPageViewModel.NextFragment.CompaniesByActiveRoute().ForEach(company =>
                {
                    if (company.CompanyType == Constant.CompanyType.Favorite)
                    {
                      _favCompany.Add(company.CompanyKey);
                    }
                });
            }

            return _favCompany;
        }
    }
}
