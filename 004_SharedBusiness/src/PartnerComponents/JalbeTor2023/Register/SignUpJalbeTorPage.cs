using Shared.Business.Components.Register;

namespace Shared.Business.PartnerComponents.JalbeTor2023.Register
{
    /// <summary>The JalbeTor sign-up page: the app's sign-up form and its view model for the phone number.</summary>
    public class SignUpJalbeTorPage : SignUpPage
    {
        public SignUpJalbeTorPage(string phoneNumber) : base(phoneNumber)
        {
        }
    }
}
