/*
 * Holds the sign-up form and runs registration. The form is checked locally and then sent through
 * RegisterProcess.DoRegister. On success the SMS wait window is started before the code page
 * opens.
 */
using Shared.Business.Components.Account;
using Shared.Business.Config;
using Shared.Core.Dialog;
using Shared.Core.MVVM;

namespace Shared.Business.Components.Register
{
    /// <summary>The sign-up form: checked field by field, then sent (RegisterV2); the code sent by SMS confirms it.</summary>
    public class SignUpPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Read once per view model; it both configures the form's fields and gives the wait length
        /// set after a successful registration.
        /// </summary>
        private readonly AccountConfig _accountConfig = ConfigParam.GetAccountConfig();

        public SignUpPageViewModel(string phoneNumber)
        {
            Property = new AccountProperty().OnSetupSignUp(_accountConfig);
            Property.PhoneNumber.Text = phoneNumber;
            RegisterCommand = new DelegateCommand(Register, 500);
        }

        public AccountProperty Property { get; }

        public DelegateCommand RegisterCommand { get; }

        private async void Register()
        {
            // An invalid form stops here, and no call is sent.
            if (!Property.IsValidateForm()) return;
            await RegisterProcess.DoRegister(Property, (code, message) =>
            {
                // Any other code, NotSignup included, only shows the server's message in a dialog.
                if (code != RegisterCode.Success)
                {
                    UnitDialog.Get().SetMessage(message).Show();
                    return;
                }
                // The wait window is stored before the code page is pushed, so that page's
                // countdown starts from it.
                RegisterUtils.SetSharedTimeWaitSms(_accountConfig);
                RegisterUtils.ShowValidateSmsPage();
            });
        }
    }
}
