/*
 * View model for a sign-in screen that takes a phone number. Every assignment to PhoneNumber
 * re-runs a light check that sets IsPhoneNumberError as the user types. The sign-in command runs a
 * stricter check, then either opens the SMS validation page at once or calls
 * RegisterProcess.DoSignIn and branches on its result code. The register path clears the session
 * user and opens sign-up with the trimmed number. The view model subscribes to soft-keyboard
 * events when the page appears, unsubscribes when it disappears or is destroyed, and hides the
 * version display while the keyboard is up.
 */
using System;
using System.Linq;
using Shared.Business.Components.General;
using Shared.Business.Config;
using Shared.Business.Languages;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Preference;
using Shared.Connect.Constant;
using Shared.Core.Constant;
using Shared.Core.Dialog;
using Shared.Core.Extender;
using Shared.Core.Log;
using Shared.Core.MVVM;
using Shared.Core.Utilities;

namespace Shared.Business.Components.Register
{
    public class SignInPageViewModel : CopyRightViewModel, Core.Interface.ISoftKeyboardCycle
    {
        private string _phone;
        public DelegateCommand DoRegisterCommand { get; set; }
        public DelegateCommand DoSignInCommand { get; set; }

        private bool _isPhoneNumberError;

        private LanguageViewModel _language;

        public SignInPageViewModel()
        {
            AccountConfig = ConfigParam.GetAccountConfig();
            DoRegisterCommand = new DelegateCommand(UserRegistry, 500);
            DoSignInCommand = new DelegateCommand(UserSignIn, 500);
            Language = new LanguageViewModel(LanguageManager.Active, LanguageListPopup.Show);
            Logo = Constants.SignInLogo;
        }

        public bool IsPhoneNumberError
        {
            get => _isPhoneNumberError;
            set => SetProperty(ref _isPhoneNumberError, value);
        }

        public string PhoneNumber
        {
            get => _phone;
            set
            {
                SetProperty(ref _phone, value);
                // Validation runs after SetProperty on every assignment, so values set by
                // UpdateParam or OnCreateView also update the error flag.
                ValidateFormExecute();
            }
        }

        public LanguageViewModel Language
        {
            get => _language;
            set => SetProperty(ref _language, value);
        }

        public AccountConfig AccountConfig { get; set; }

        public ImageViewModel Logo { get; set; }

        public void UpdateParam(string phone)
        {
            // A blank or whitespace-only argument falls back to the stored user's phone, which may
            // itself be null; a null value leaves the error flag cleared.
            PhoneNumber = string.IsNullOrWhiteSpace(phone) ? SessionStore.User?.Phone : phone;
        }

        public override void OnCreateView()
        {
            if (Utils.IsDebug())
            {
                // When Utils.IsDebug() is true, the field is prefilled with a ten-digit, all-digit
                // value that passes both checks.
                PhoneNumber = "0900000001";
            }
        }

        public override void OnAfterAppearing()
        {
            SoftKeyboardHandler.Current.Subscribe(this);
        }

        public void NotifyOnSoftKeyboard(bool isVisible)
        {
            // While the soft keyboard is visible, the version display is hidden, and it is shown
            // again when the keyboard closes.
            IsVisibleVersion = !isVisible;
        }

        private async void UserSignIn()
        {
            try
            {
                // The validator has already shown its own toast on failure, so this returns
                // silently.
                if (!ValidateRegisterForm()) return;

                // A null value means no wait window is stored, so a new code is always requested.
                SharedTimeWaitSms sharedTimeWaitSms = SharedCache.TimeWaitSmsV2;

                if (sharedTimeWaitSms != null)
                {
                    long now = DateTime.Now.CurrentSeconds();
                    // A recent code request is reused only if this number matches the stored
                    // user's phone (none stored matches nothing) and the current time is strictly
                    // inside the saved window. Otherwise a new code is requested.
                    bool actionWaitTime = SessionStore.User?.Phone == PhoneNumber?.Trim() &&
                                          now > sharedTimeWaitSms.StartTime &&
                                          now < sharedTimeWaitSms.EndTime;

                    if (actionWaitTime)
                    {
                        RegisterUtils.ShowValidateSmsPage();
                        return;
                    }
                }

                // The number is sent trimmed. The third callback argument is ignored.
                await RegisterProcess.DoSignIn(PhoneNumber?.Trim(),
                    (code, s, _) =>
                    {
                        if (code == RegisterCode.Success)
                        {
                            Toast.Show(s, ToastDuration.Short);
                            // Only the Success branch stores a new wait window from AccountConfig.
                            // NotRequestVoiceOtp opens the same page but leaves the stored window
                            // unchanged.
                            RegisterUtils.SetSharedTimeWaitSms(AccountConfig);
                            RegisterUtils.ShowValidateSmsPage();
                        }
                        else if (code == RegisterCode.NotRequestVoiceOtp)
                        {
                            Toast.Show(s, ToastDuration.Short);
                            RegisterUtils.ShowValidateSmsPage();
                        }
                        else if (code == RegisterCode.NotSignup)
                        {
                            ShowWhenPhoneNotSignup(s);
                        }
                        else
                        {
                            UnitDialog.Get().SetMessage(s).Show();
                        }
                    });
            }
            catch (Exception e)
            {
                Logger.Debug(e);
            }
        }

        protected void ShowWhenPhoneNotSignup(string s)
        {
            // The accept button runs UserRegistry, which is the same path the Register command
            // takes.
            PairDialog.Get().SetMessage(s)
                .SetAcceptLabel(Strings.UserRegisterTitle)
                .SetAcceptAction(popup => { UserRegistry(); })
                .Show();
        }

        private void UserRegistry()
        {
            // The current session user is replaced with a new empty User before the sign-up page
            // opens.
            SessionStore.User = new Storage.Bo.User();
            RegisterUtils.ShowSignUpPage(PhoneNumber?.Trim());
        }

        public override void OnDisappearView()
        {
            SoftKeyboardHandler.Current.UnSubscribe(this);
        }

        public override void OnDestroy()
        {
            // Unsubscribing in both OnDisappearView and OnDestroy releases the keyboard handler
            // whichever lifecycle event runs, so it may be called twice.
            SoftKeyboardHandler.Current.UnSubscribe(this);
        }

        /// <summary>
        /// The checks run in a fixed order and stop at the first failure. With no network, only the
        /// network toast shows, even if the number is also bad. Only ASCII 0–9 count as digits, so
        /// "+84…" or "0900 000001" fails the digit check. "090000000" has nine digits and fails the
        /// length check.
        /// </summary>
        private bool ValidateRegisterForm()
        {
            IsPhoneNumberError = false;

            if (!Utils.IsNetConnected())
            {
                Toast.Show(Strings.InvalidNetwork, ToastDuration.Short);
                return false;
            }

            if (string.IsNullOrEmpty(PhoneNumber?.Trim()))
            {
                Toast.Show(Strings.UserRegisterPhoneEmpty, ToastDuration.Short);
                IsPhoneNumberError = true;
                return false;
            }

            if (PhoneNumber.Trim().Any(c => c < '0' || c > '9'))
            {
                Toast.Show(Strings.AccountsPatternPhone, ToastDuration.Short);
                IsPhoneNumberError = true;
                return false;
            }

            if (PhoneNumber.Trim().Length != 10)
            {
                Toast.Show(Strings.AccountsPatternPhone, ToastDuration.Short);
                IsPhoneNumberError = true;
                return false;
            }

            return true;
        }

        protected void ValidateFormExecute()
        {
            // Null or empty input is not flagged, as whitespace-only input is not.
            if (string.IsNullOrEmpty(PhoneNumber))
            {
                IsPhoneNumberError = false;
                return;
            }

            if (PhoneNumber.Trim().Any(c => c < '0' || c > '9'))
            {
                IsPhoneNumberError = true;
                return;
            }

            // The length-zero exception covers input that trims to nothing. For example, "0912"
            // trims to length 4 and is flagged, while "   " trims to length 0 and falls through to
            // clear the flag.
            if (PhoneNumber.Trim().Length != 10 && PhoneNumber?.Trim().Length != 0)
            {
                IsPhoneNumberError = true;
                return;
            }

            IsPhoneNumberError = false;
        }
    }
}
