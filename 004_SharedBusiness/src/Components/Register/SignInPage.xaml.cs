using Shared.Business.Languages;
using Shared.Core.Widget;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Register
{
    /// <summary>Sign-in by phone number: Continue asks for a code by SMS, Register opens the sign-up form; a language picked shows the page again in it.</summary>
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

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LanguageManager.Changed += OnLanguageChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            LanguageManager.Changed -= OnLanguageChanged;
        }

        private void OnLanguageChanged(Language language) =>
            PageMap.SetRoot(PageMap.NavigationNextPage.GetSignInPage(((SignInPageViewModel)BindingContext).PhoneNumber));
    }
}
