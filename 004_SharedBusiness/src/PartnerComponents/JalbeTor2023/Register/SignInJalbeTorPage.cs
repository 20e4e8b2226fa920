using Xamarin.Forms;

namespace Shared.Business.PartnerComponents.JalbeTor2023.Register
{
    /// <summary>
    /// The plainest form of the JalbeTor sign in page: a page with its title and the phone number it
    /// is given.
    /// </summary>
    public class SignInJalbeTorPage : ContentPage
    {
        public SignInJalbeTorPage(string phoneNumber)
        {
            Title = "Sign in";
            Content = new Label { Text = phoneNumber };
        }
    }
}
