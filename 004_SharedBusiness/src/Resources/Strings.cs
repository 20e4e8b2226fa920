namespace Shared.Business.Resources
{
    /// <summary>
    /// The booking app's texts, by key.
    /// </summary>
    public static class Strings
    {
        public const string AccountChangeImage = "Change photo";
        public const string AccountDelete = "Delete account";
        public const string AccountDeleteConfirm = "Delete your account? Your sign-in and details are removed from this phone and the server.";
        public const string AccountDeleteFail = "The account could not be deleted.";
        public const string AccountTitle = "Account";
        public const string AccountUpdated = "Your details are saved.";
        public const string AccountUseImage = "Use this photo";
        public const string AccountsPatternEmail = "The email address is not valid.";
        public const string AccountsPatternPhone = "The phone number must be 10 digits.";
        public const string Alert = "Notice";
        public const string BoardingTitle1 = "Book a ride in a few taps";
        public const string BoardingTitle2 = "Pick the vehicle that suits you";
        public const string BoardingTitle3 = "See the price before you book";
        public const string BoardingTitle4 = "Follow your driver on the map";
        public const string BoardingTitle5 = "Pay your way and ride safely";
        public const string BookCarinfoPriceDistance = "Return-trip discount from {0} km";
        public const string BookCarinfoPriceOpen = "First {0} km";
        public const string BookCarinfoPriceOpenDetail = "{0} VND";
        public const string BookCarinfoPricePercent = "Return trip: {0}% off";
        public const string BookCarinfoPriceStepNextFrom = "From {0} km to {1} km";
        public const string BookCarinfoPriceStepNextTo = "Over {0} km";
        public const string BookNotesTitle = "Note for the driver";
        public const string BookTaxiBtn = "Book";
        public const string BtnCall = "Call";
        public const string BtnContinue = "Continue";
        public const string BtnFinish = "Exit";
        public const string BtnRestart = "Restart";
        public const string BtnSave = "Save";
        public const string BtnUpdate = "Update";
        public const string CarTypeAll = "All vehicles";
        public const string ContentNotSupport = "We do not serve this area yet. Please move the pickup into a service area.";
        public const string DistanceEstimate = "Distance: {0} km";
        public const string FromAddressHint = "Pickup";
        public const string GpsNotEnabled = "Location (GPS) is turned off. Please turn it on to continue.";
        public const string InvalidNetwork = "No network connection.";
        public const string LocationPermissionAlert = "The app needs your location to find your pickup point. Please allow it.";
        public const string NotNetwork = "No network connection. Please check Wi-Fi or mobile data, or call us to book a ride.";
        public const string PermissionSettingsAlert = "The app needs this permission to work. Please allow it in the app settings.";
        public const string SignInPhonePlaceholder = "Phone number";
        public const string SignInTitle = "Sign in";
        public const string SignUpTitle = "Sign up";
        public const string StrBookingCar = "Book here";
        public const string SyncDataFail = "Could not load data from the server. Please try again.";
        public const string TaxiBackMoneyVn = "VND";
        public const string TermsAccept = "I accept the terms of use";
        public const string TermsOfUse = "Terms of use";
        public const string ThankYouContent = "Thank you for riding with us. We hope to see you again soon.";
        public const string ThankYouTitle = "Thank you";
        public const string TitleNotSupport = "Area not served";
        public const string ToAddressHint = "Where to?";
        public const string UpdateSoftware = "A new version of the app is available. Please update to continue.";
        public const string UpdatingSoftware = "The system is being upgraded. Please try again later, or call us to book a ride.";
        public const string UserAddressDefault = "Address";
        public const string UserAddressDefaultRequired = "Address (required)";
        public const string UserDateOfBirthDefault = "Date of birth";
        public const string UserDateOfBirthRequired = "Date of birth (required)";
        public const string UserEmailDefault = "Email";
        public const string UserEmailDefaultRequired = "Email (required)";
        public const string UserNameDefault = "Full name";
        public const string UserNameDefaultRequired = "Full name (required)";
        public const string UserReferenceDefault = "Referral code";
        public const string UserRegisterAddressEmpty = "Please enter your address.";
        public const string UserRegisterEmailEmpty = "Please enter your email.";
        public const string UserRegisterNameEmpty = "Please enter your name.";
        public const string UserRegisterPhoneEmpty = "Please enter your phone number.";
        public const string UserRegisterTitle = "Register";
        public const string ValidateCodeEmpty = "Please enter the code.";
        public const string ValidateCodePlaceholder = "Code";
        public const string ValidateCodeWrong = "The code is wrong or has expired.";
        public const string ValidateResend = "Send the code again";
        public const string ValidateSent = "A code was sent by SMS to";
        public const string ValidateTitle = "Verify code";
        public const string ValidateWait = "You can ask for a new code in (seconds):";
        public const string VsdTitle = "Choose a vehicle";
    }
}
