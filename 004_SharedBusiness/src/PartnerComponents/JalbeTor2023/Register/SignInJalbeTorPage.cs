using Shared.Business.Components.Register;

namespace Shared.Business.PartnerComponents.JalbeTor2023.Register
{
    /// <summary>The JalbeTor sign-in page: the app's sign-in page and its view model, started with the phone number.</summary>
    public class SignInJalbeTorPage : SignInPage
    {
        public SignInJalbeTorPage(string phoneNumber) : base(phoneNumber)
        {
        }
    }
}
