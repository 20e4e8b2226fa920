using Xamarin.Forms;

namespace Shared.Business.PartnerComponents.JalbeTor2023.Register
{
    /// <summary>
    /// The plainest form of the JalbeTor sign up page: a page with its title and the phone number it
    /// is given.
    /// </summary>
    public class SignUpJalbeTorPage : ContentPage
    {
        public SignUpJalbeTorPage(string phoneNumber)
        {
            Title = "Sign up";
            Content = new Label { Text = phoneNumber };
        }
    }
}
