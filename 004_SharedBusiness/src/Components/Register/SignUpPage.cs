/*
 * Builds the sign-up page in code: a scroll view holding the shared account form, a terms
 * checkbox, a terms button and the register button. All of them are driven by one
 * SignUpPageViewModel made from the phone number passed in. The form and the checkbox bind to the
 * view model's Property, so the validation before registering reads exactly what the user entered.
 */
using Shared.Business.Components.Account;
using Shared.Business.Resources;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Register
{
    /// <summary>The sign-up page: the account fields, the terms, and Register.</summary>
    public class SignUpPage : LfContentPage
    {
        public SignUpPage(string phoneNumber)
        {
            Title = Strings.SignUpTitle;
            var viewModel = new SignUpPageViewModel(phoneNumber);
            BindingContext = viewModel;
            // The checkbox's binding context is the terms field itself, so IsChecked binds by path
            // on that object and not on the page's view model.
            var terms = new CheckBox { BindingContext = viewModel.Property.TermsConditions };
            terms.SetBinding(CheckBox.IsCheckedProperty, nameof(viewModel.Property.TermsConditions.IsChecked));
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 24,
                    Children =
                    {
                        new AccountForm { BindingContext = viewModel.Property },
                        new StackLayout { Orientation = StackOrientation.Horizontal, Children = { terms, new Label { Text = Strings.TermsAccept } } },
                        new Button { Text = Strings.TermsOfUse, Command = viewModel.Property.PolicyCommand },
                        new Button { Text = Strings.UserRegisterTitle, Command = viewModel.RegisterCommand }
                    }
                }
            };
        }
    }
}
