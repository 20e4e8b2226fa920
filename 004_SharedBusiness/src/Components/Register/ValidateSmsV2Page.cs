using Xamarin.Forms;

namespace Shared.Business.Components.Register
{
    /// <summary>
    /// The plainest form of the SMS-code (OTP) page, V2: a page with its title. The sign-in job
    /// gives it its form.
    /// </summary>
    public class ValidateSmsV2Page : ContentPage
    {
        public ValidateSmsV2Page()
        {
            Title = "Verify code";
        }
    }
}
