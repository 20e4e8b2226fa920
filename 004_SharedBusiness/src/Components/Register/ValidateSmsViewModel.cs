/*
 * Takes the code in one of three ways: typed and confirmed with Continue, delivered as a
 * "ReceivedOTP" message, or pulled from an SMS the user lets the app read. The last two validate
 * at once. OnCreateView starts the listeners and the countdown, and OnDestroy stops them and ends
 * the timer loop through _isOpen. The countdown is recomputed every second from the end time in
 * SharedCache.TimeWaitSmsV2, so it carries on correctly if the page is reopened. A successful
 * validation clears that end time and makes booking the root page.
 */
using System;
using System.Text.RegularExpressions;
using Shared.Business.Config;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Preference;
using Shared.Core.Dependency;
using Shared.Core.Dialog;
using Shared.Core.Extender;
using Shared.Core.MVVM;
using Xamarin.Forms;

namespace Shared.Business.Components.Register
{
    /// <summary>
    /// The code sent by SMS to SessionStore.User.Phone: typed, or read from the SMS (the SMS
    /// Retriever's "ReceivedOTP" message, or the text the user lets the app read), then confirmed
    /// with Validate; a new code may be asked for once the wait window is over.
    /// </summary>
    public class ValidateSmsViewModel : BaseViewModel
    {
        private string _code;
        private long _waitSeconds;
        /// <summary>
        /// Read by the timer callback; once it is false the timer stops on its next tick.
        /// </summary>
        private bool _isOpen;

        public ValidateSmsViewModel()
        {
            ValidateCommand = new DelegateCommand(Validate, 500);
            ResendCommand = new DelegateCommand(Resend, 500);
        }

        public string SentText => $"{Strings.ValidateSent} {SessionStore.User.Phone}";

        public string Code
        {
            get => _code;
            set => SetProperty(ref _code, value);
        }

        /// <summary>Seconds left before a new code may be asked for.</summary>
        public long WaitSeconds
        {
            get => _waitSeconds;
            set
            {
                SetProperty(ref _waitSeconds, value);
                // IsWaiting is derived from WaitSeconds, so its change is raised here for the
                // bound visibility.
                RaisePropertyChanged(nameof(IsWaiting));
            }
        }

        public bool IsWaiting => WaitSeconds > 0;

        public DelegateCommand ValidateCommand { get; }

        public DelegateCommand ResendCommand { get; }

        public override void OnCreateView()
        {
            _isOpen = true;
            // Tied to this instance and removed again in OnDestroy.
            MessagingCenter.Subscribe<string>(this, "ReceivedOTP", OnCodeReceived);
            DependencyService.Get<IHashService>()?.StartSmsRetrieverReceiver();
            DependencyService.Get<IListenToSmsRetriever>()?.RegisterSmsUserConsentApi((isRead, message) =>
            {
                // Takes the first run of digits, so "code 4821 for" gives "4821"; a message
                // without digits gives an empty string, which OnCodeReceived ignores.
                if (isRead) OnCodeReceived(Regex.Match(message ?? "", @"\d+").Value);
            });
            StartWaiting();
        }

        public override void OnDestroy()
        {
            _isOpen = false;
            MessagingCenter.Unsubscribe<string>(this, "ReceivedOTP");
            DependencyService.Get<IListenToSmsRetriever>()?.UnregisterSmsUserConsentApi();
        }

        private void OnCodeReceived(string code)
        {
            // An empty code neither replaces the typed one nor triggers validation.
            if (string.IsNullOrEmpty(code)) return;
            Code = code;
            Validate();
        }

        private async void Validate()
        {
            if (string.IsNullOrWhiteSpace(Code))
            {
                Toast.Show(Strings.ValidateCodeEmpty);
                return;
            }

            // The trimmed code is sent; a wrong code only shows a toast, and the user stays on
            // this page.
            await RegisterProcess.DoValidate(Code.Trim(), isValid =>
            {
                if (!isValid)
                {
                    Toast.Show(Strings.ValidateCodeWrong);
                    return;
                }
                // Clearing the window leaves no wait behind for the next sign-in.
                SharedCache.TimeWaitSmsV2 = null;
                PageMap.ToMainBooking();
            });
        }

        private async void Resend()
        {
            // The resend button stays bound while waiting, so the guard is here; a tap inside the
            // window does nothing.
            if (IsWaiting) return;
            await RegisterProcess.DoSignIn(SessionStore.User.Phone, (code, message, _) =>
            {
                Toast.Show(message);
                // Success and NotSignup both store a new window and restart the countdown; any
                // other code only shows the message.
                if (code != RegisterCode.Success && code != RegisterCode.NotSignup) return;
                RegisterUtils.SetSharedTimeWaitSms(ConfigParam.GetAccountConfig());
                StartWaiting();
            });
        }

        private void StartWaiting()
        {
            // The value is the end time minus now: an end of 1000 at 970 gives 30. With no stored
            // window it is negative, so IsWaiting is false, and the timer stops after its first
            // tick.
            WaitSeconds = (SharedCache.TimeWaitSmsV2?.EndTime ?? 0) - DateTime.Now.CurrentSeconds();
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                WaitSeconds = (SharedCache.TimeWaitSmsV2?.EndTime ?? 0) - DateTime.Now.CurrentSeconds();
                // Returning false stops the timer, either once the page has closed or once the
                // count is no longer positive.
                return _isOpen && IsWaiting;
            });
        }
    }
}
