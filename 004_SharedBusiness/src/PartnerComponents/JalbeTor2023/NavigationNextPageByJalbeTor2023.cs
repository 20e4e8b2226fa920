using Shared.Business.PartnerComponents.JalbeTor;
using Shared.Business.PartnerComponents.JalbeTor2023.Register;
using Xamarin.Forms;

namespace Shared.Business.PartnerComponents.JalbeTor2023
{
    /// <summary>The pages of the JalbeTor 2023 theme: JalbeTor's, with its own sign-in and sign-up pages.</summary>
    public class NavigationNextPageByJalbeTor2023 : NavigationNextPageByJalbeTor
    {
        public override Page GetSignInPage(string phoneNumber = null)
        {
            return new SignInJalbeTorPage(phoneNumber);
        }

        public override Page GetSignUpPage(string phoneNumber)
        {
            return new SignUpJalbeTorPage(phoneNumber);
        }
    }
}
