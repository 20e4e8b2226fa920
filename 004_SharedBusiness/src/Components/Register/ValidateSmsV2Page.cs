/*
 * Builds the code-entry page in code: a label naming the phone the code went to, a numeric entry,
 * Continue, a countdown label and a resend button. Every control binds by property name to one new
 * ValidateSmsViewModel. The page handles no input itself; every action goes through the view
 * model's commands.
 */
using Shared.Business.Resources;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Register
{
    /// <summary>The SMS-code (OTP) page, V2: the code entry, Continue, and the wait before a new code.</summary>
    public class ValidateSmsV2Page : LfContentPage
    {
        public ValidateSmsV2Page()
        {
            Title = Strings.ValidateTitle;
            // The controls below inherit this context once they become the page's content, which
            // is what resolves their binding paths.
            BindingContext = new ValidateSmsViewModel();
            var sent = new Label();
            sent.SetBinding(Label.TextProperty, nameof(ValidateSmsViewModel.SentText));
            var code = new Entry { Placeholder = Strings.ValidateCodePlaceholder, Keyboard = Keyboard.Numeric };
            code.SetBinding(Entry.TextProperty, nameof(ValidateSmsViewModel.Code));
            var validate = new Button { Text = Strings.BtnContinue };
            validate.SetBinding(Button.CommandProperty, nameof(ValidateSmsViewModel.ValidateCommand));
            var wait = new Label();
            // Shows the wait text followed by the seconds, for example the text and then 45. It is
            // hidden through IsWaiting once WaitSeconds is no longer above zero.
            wait.SetBinding(Label.TextProperty, nameof(ValidateSmsViewModel.WaitSeconds), stringFormat: Strings.ValidateWait + " {0}");
            wait.SetBinding(IsVisibleProperty, nameof(ValidateSmsViewModel.IsWaiting));
            var resend = new Button { Text = Strings.ValidateResend };
            resend.SetBinding(Button.CommandProperty, nameof(ValidateSmsViewModel.ResendCommand));
            Content = new StackLayout { Padding = 24, Spacing = 12, Children = { sent, code, validate, wait, resend } };
        }
    }
}
