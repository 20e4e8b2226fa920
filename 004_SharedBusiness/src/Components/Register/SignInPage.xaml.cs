using Shared.Core.Widget;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Register
{
    /// <summary>Sign-in by phone number: Continue asks for a code by SMS, Register opens the sign-up form.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPage : LfContentPage
    {
        public SignInPage(string phoneNumber = null)
        {
            InitializeComponent();
            var viewModel = new SignInPageViewModel();
            viewModel.UpdateParam(phoneNumber);
            BindingContext = viewModel;
        }
    }
}
