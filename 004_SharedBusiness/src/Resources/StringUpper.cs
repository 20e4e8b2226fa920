/*
 * Exposes upper-cased copies of localized resource strings for use as button labels and titles.
 * Each property calls ToUpper on every read instead of caching the result, so it follows the
 * current resource value. ToUpper without arguments applies the current culture's casing rules.
 */
namespace Shared.Business.Resources
{
    public static class StringUpper
    {
        public static string BtnCancel => Strings.BtnCancel.ToUpper();
        /// <summary>
        /// BtnOk is read from the Core resources class, while every other property here reads this
        /// namespace's Strings.
        /// </summary>
        public static string BtnOk => Core.Resources.Strings.BtnOk.ToUpper();
        public static string BookConfirmTitle => Strings.BookConfirmTitle.ToUpper();
        public static string AccountsUserActiveHasCode => Strings.AccountsUserActiveHasCode.ToUpper();
        public static string UserRegisterTitle => Strings.UserRegisterTitle.ToUpper();
        public static string AccountsUserActiveOk => Strings.AccountsUserActiveOk.ToUpper();
        public static string SFeedbackSend => Strings.SFeedbackSend.ToUpper();
        public static string FeedbackHotLineAlertD => Strings.FeedbackHotLineAlertD.ToUpper();
        public static string AboutRateApp => Strings.AboutRateApp.ToUpper();
        public static string AboutShareApp => Strings.AboutShareApp.ToUpper();
        public static string BtnBookAgain => Strings.BtnBookAgain.ToUpper();
        public static string BtnCall => Strings.BtnCall.ToUpper();
        public static string RatingBtnSend => Strings.RatingBtnSend.ToUpper();
        /// <summary>
        /// The title, the type and the five level labels are separate resources, and each is
        /// upper-cased on its own.
        /// </summary>
        public static string RatingTitle => Strings.RatingTitle.ToUpper();
        public static string RatingType => Strings.RatingType.ToUpper();
        public static string RatingLow => Strings.RatingLow.ToUpper();
        public static string RatingModerate => Strings.RatingModerate.ToUpper();
        public static string RatingGood => Strings.RatingGood.ToUpper();
        public static string RatingGreat => Strings.RatingGreat.ToUpper();
        public static string RatingExcellent => Strings.RatingExcellent.ToUpper();
        public static string PopupNewDetail => Strings.PopupNewDetail.ToUpper();
        public static string SearchAddressToConfirmFrom => Strings.SearchAddressToConfirmFrom.ToUpper();
        public static string SearchAddressToConfirmTo => Strings.SearchAddressToConfirmTo.ToUpper();
        public static string BookConfirmScheduleButton => Strings.BookConfirmScheduleButton.ToUpper();
        public static string AboutBtnRate => Strings.AboutBtnRate.ToUpper();
        public static string AboutCopyright => Strings.AboutCopyright.ToUpper();
        public static string QuickBooking => Strings.QuickBooking.ToUpper();
    }
}
