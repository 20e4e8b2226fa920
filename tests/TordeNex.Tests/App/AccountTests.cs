/*
 * Drives the running app through its account pages against a backend replacement started inside
 * each test: sign-in, the SMS code, sign-up, profile edit and account removal. Each check looks at
 * the page view models, the popup text, the local user store and the server's own replies. The
 * constructor resets the device and the local user before every test, so a restart lands on the
 * sign-in page. The helpers wait for a page by its title and run commands on the main thread.
 * KnownAccount registers a phone through the HTTP controllers directly, so tests that need an
 * existing account skip the sign-up screens.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Shared.Business.Components.Account;
using Shared.Business.Components.Register;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Dao;
using Shared.Business.Storage.Preference;
using Shared.Connect.Http;
using TordeNex.AndroidHost;
using TordeNex.Server;
using Xunit;

namespace TordeNex.Tests.App
{
    /// <summary>The account jobs from their pages: sign-in, the SMS code, sign-up, profile edit and removal.</summary>
    [Collection("App")]
    public class AccountTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one; the
        /// AppFixture parameter ties the class to the one shared app of the "App" collection.
        /// </summary>
        public AccountTests(AppFixture app)
        {
            AppFixture.PhoneOnline();
            AndroidDevice.SetLocation(10.7726, 106.6981);
            // With no stored user, AppFixture.Restart ends on the sign-in page rather than the
            // main page.
            UserDao.DeleteAll();
            // Clears the cached SMS wait value so that a value left by an earlier test cannot
            // shape this one's sign-in.
            SharedCache.TimeWaitSmsV2 = null;
        }

        /// <summary>
        /// Waits for the page title, up to WaitFor's 15 seconds. It then casts the binding context,
        /// so a page with another view model fails the test at the cast.
        /// </summary>
        private static T ViewModel<T>(string title)
        {
            AppFixture.WaitFor(() => AppFixture.Page.Title == title);
            return (T)AppFixture.Page.BindingContext;
        }

        private static void Run(System.Action action)
        {
            AndroidDevice.RunOnMain(action);
            // 600 ms is longer than the 500 ms guard, so the next command in the test is not
            // dropped as a second tap.
            Thread.Sleep(600); // commands ignore a second tap within 500 ms
        }

        private static void Tap(string text)
        {
            var tapped = false;
            // The tap runs on the main thread; the text is also the assertion message, so a
            // failure names the element that was not found. Unlike AppFixture.Tap, this helper
            // does not sleep afterwards.
            AndroidDevice.RunOnMain(() => tapped = TextScreen.Tap(text));
            Assert.True(tapped, text);
        }

        /// <summary>Types the phone on the sign-in page and taps Continue.</summary>
        private static void SignIn(string phone)
        {
            // Waiting for the title first keeps the phone from being typed into a page that is
            // still loading.
            var signIn = ViewModel<SignInPageViewModel>(Strings.SignInTitle);
            Run(() =>
            {
                signIn.PhoneNumber = phone;
                signIn.DoSignInCommand.Execute(null);
            });
        }

        /// <summary>An account the server knows, with the password this phone holds.</summary>
        private static async Task<ValidateResponse> KnownAccount(BackendServer server, string phone, bool signedIn = false)
        {
            // The controllers below send their requests to NetStore's Http value, so that value
            // must point at this server before they are called.
            Shared.Connect.NetStore.Current.Http = server.BaseUrl;
            await new SignInController().Post(new SignInRequest { PhoneNumber = phone });
            // The code is the last four characters of the latest SMS: a message ending in "…4821"
            // gives "4821".
            var validated = await new ValidateController().Post(new ValidateRequest { Phone = phone, VerifyCode = server.LastSms(phone)[^4..], Password = "pw" });
            Assert.Equal(1, validated.Status);
            // With signedIn, the account is also stored locally as active, so the next Restart
            // opens the main page instead of sign-in.
            if (signedIn) UserDao.Save(new Shared.Business.Storage.Bo.User { Phone = phone, Password = "pw", IsActive = true });
            return validated;
        }

        [Fact]
        public void NewPhoneSignsUpConfirmsTheSmsCodeAndStartsSignedInNextTime()
        {
            const string phone = "0911000001";
            using var server = AppFixture.StartServer();
            AppFixture.Restart();
            SignIn(phone);
            // An unknown phone gets the not-signed-up popup, whose register button carries the
            // phone over to sign-up.
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains("Not signed up"));
            Tap(Strings.UserRegisterTitle);

            var signUp = ViewModel<SignUpPageViewModel>(Strings.SignUpTitle);
            Assert.Equal(phone, signUp.Property.PhoneNumber.Text);
            // Registering with an empty name must stop at the name error, both as a popup and as
            // the field's IsError flag.
            Run(() => signUp.RegisterCommand.Execute(null));
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.UserRegisterNameEmpty));
            Assert.True(signUp.Property.Name.IsError);
            Run(() =>
            {
                // The name has spaces around it; the stored name checked below has none, so the
                // sign-up trims it.
                signUp.Property.Name.Text = "  An Nguyen ";
                signUp.RegisterCommand.Execute(null);
            });

            ViewModel<ValidateSmsViewModel>(Strings.ValidateTitle);
            // Delivering the server's SMS to the device completes the code page on its own, with
            // no code typed.
            Assert.True(AndroidDevice.ReceiveSms(server.LastSms(phone)));
            AppFixture.WaitFor(() => AppFixture.Page.Title == StringExtended.AppName);
            var user = UserDao.GetLastOrDefault();
            Assert.True(user.IsRegister());
            Assert.Equal("An Nguyen", user.Name);

            // A second restart must open the main page, which shows the signed-in user outlived
            // the restart.
            AppFixture.Restart();
            AppFixture.WaitFor(() => AppFixture.Page.Title == StringExtended.AppName);
        }

        [Fact]
        public void PickedLanguageTurnsTheSignInPageAndTheNextIntoItAndOutlivesARestart()
        {
            using var server = AppFixture.StartServer();
            AppFixture.Restart();
            try
            {
                // The titles are literals here because the Strings values follow the picked
                // language.
                ViewModel<SignInPageViewModel>("Sign in");
                Tap("English"); // the page's language button opens the picker
                Tap("Tiếng Việt");
                ViewModel<SignInPageViewModel>("Đăng nhập");
                // Render shows buttons in brackets, so this finds the Continue button in the
                // picked language.
                AndroidDevice.RunOnMain(() => Assert.Contains("[Tiếp tục]", TextScreen.Render()));
                Tap("Đăng ký");
                ViewModel<SignUpPageViewModel>("Đăng ký");

                // After a restart the page must still be in the picked language, so the choice is
                // stored and not only held in memory.
                AppFixture.Restart();
                ViewModel<SignInPageViewModel>("Đăng nhập");
                Tap("Tiếng Việt");
                Tap("English");
                ViewModel<SignInPageViewModel>("Sign in");
                AndroidDevice.RunOnMain(() => Assert.Contains("[Continue]", TextScreen.Render()));
            }
            finally
            {
                // Runs even when an assertion fails, so later tests do not start in the language
                // picked here.
                SharedCache.Language = null;
            }
        }

        [Fact]
        public async Task KnownPhoneGetsTheCodePageAndOnlyTheRightCodeSignsIn()
        {
            const string phone = "0911000002";
            using var server = AppFixture.StartServer();
            await KnownAccount(server, phone);
            AppFixture.Restart();
            SignIn(phone);

            var validate = ViewModel<ValidateSmsViewModel>(Strings.ValidateTitle);
            // The code page opens already waiting for the SMS.
            Assert.True(validate.IsWaiting);
            Run(() =>
            {
                validate.Code = "x";
                validate.ValidateCommand.Execute(null);
            });
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.ValidateCodeWrong));
            // A wrong code must leave no active user; the null check covers the case where no user
            // was saved at all.
            Assert.False(UserDao.GetLastOrDefault()?.IsActive ?? false);

            Run(() =>
            {
                validate.Code = server.LastSms(phone)[^4..];
                validate.ValidateCommand.Execute(null);
            });
            AppFixture.WaitFor(() => AppFixture.Page.Title == StringExtended.AppName);
            Assert.True(UserDao.GetLastOrDefault().IsRegister());
        }

        [Fact]
        public async Task SignInChecksThePhoneAndReusesTheOpenCodeWindow()
        {
            const string phone = "0911000005";
            using var server = AppFixture.StartServer();
            await KnownAccount(server, phone);
            AppFixture.Restart();
            var signIn = ViewModel<SignInPageViewModel>(Strings.SignInTitle);
            // Setting a too-short number flags the error at once, before any command runs.
            AndroidDevice.RunOnMain(() => signIn.PhoneNumber = "09110");
            Assert.True(signIn.IsPhoneNumberError);
            // A number with a letter passes the length check but fails the phone pattern, which a
            // popup reports.
            SignIn("09110a0000");
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.AccountsPatternPhone));

            SignIn(phone);
            ViewModel<ValidateSmsViewModel>(Strings.ValidateTitle);
            // Keeps the SMS object itself; Assert.Same below checks reference equality, so it
            // passes only if no new SMS was sent.
            var sms = server.LastSms(phone);
            AndroidDevice.Back();
            // The second sign-in must fall inside the window the first code opened, which begins a
            // second after sending.
            Thread.Sleep(1000); // the window opens a second after the code was sent
            SignIn(phone);
            ViewModel<ValidateSmsViewModel>(Strings.ValidateTitle);
            Assert.Same(sms, server.LastSms(phone));
        }

        [Fact]
        public async Task SmsRetrieverReadsTheCodeWhenTheUserDeniesConsent()
        {
            const string phone = "0911000003";
            using var server = AppFixture.StartServer();
            await KnownAccount(server, phone);
            AppFixture.Restart();
            SignIn(phone);
            ViewModel<ValidateSmsViewModel>(Strings.ValidateTitle);
            try
            {
                // With consent denied, the first SMS is not used; the page must still be the code
                // page 500 ms later.
                AndroidDevice.SmsConsentAllowed = false;
                Assert.True(AndroidDevice.ReceiveSms(server.LastSms(phone)));
                Thread.Sleep(500);
                Assert.Equal(Strings.ValidateTitle, AppFixture.Page.Title);
                // The second delivery of the same SMS is read by the retriever, and it signs in.
                Assert.True(AndroidDevice.ReceiveSms(server.LastSms(phone)));
                AppFixture.WaitFor(() => AppFixture.Page.Title == StringExtended.AppName);
            }
            finally
            {
                // Restores consent even on failure, since the device setting is shared with later
                // tests.
                AndroidDevice.SmsConsentAllowed = true;
            }
        }

        [Fact]
        public async Task ProfileEditSendsTheFormAndAvatarAndRemovalSignsOut()
        {
            const string phone = "0911000004";
            using var server = AppFixture.StartServer();
            // The server knows the phone and the app holds it as active, so the restart below
            // opens the main page.
            await KnownAccount(server, phone, true);
            AppFixture.Restart();
            AppFixture.WaitFor(() => AppFixture.Page.Title == StringExtended.AppName);
            // Opens the account page directly, without navigating through the menus.
            AndroidDevice.RunOnMain(RegisterUtils.ShowAccountPage);

            var account = ViewModel<AccountPageViewModel>(Strings.AccountTitle);
            Assert.Equal(phone, account.Property.PhoneNumber.Text);
            AndroidDevice.GalleryPhoto = Path.Combine(TestSetup.FilesDir, "avatar.png");
            // A three-byte file stands in as the gallery photo, so the avatar the server stores
            // can be compared exactly below.
            File.WriteAllBytes(AndroidDevice.GalleryPhoto, new byte[] { 1, 2, 3 });
            Run(() => account.PickImageCommand.Execute(null));
            AppFixture.WaitFor(() => AppFixture.Page.Title == Strings.AccountChangeImage);
            Tap(Strings.AccountUseImage);
            Run(() =>
            {
                account.Property.Name.Text = "Binh";
                // A malformed email must stop the save with the email pattern popup.
                account.Property.Email.Text = "not an email";
                account.SaveCommand.Execute(null);
            });
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.AccountsPatternEmail));
            Run(() =>
            {
                account.Property.Email.Text = "binh@example.com";
                account.SaveCommand.Execute(null);
            });
            AppFixture.WaitFor(() => AppFixture.PopupText.Contains(Strings.AccountUpdated));
            Assert.Equal("Binh", UserDao.GetLastOrDefault().Name);
            // Validating again returns the server's stored profile, so the saved name, email and
            // avatar can be read back from it.
            var validated = await KnownAccount(server, phone);
            Assert.Equal(("Binh", "binh@example.com", "AQID"), (validated.Name, validated.Email, validated.Avartar));

            // Delete asks for confirmation, and the tap on the delete button confirms it; the app
            // then returns to sign-in with no local user.
            Run(() => account.DeleteCommand.Execute(null));
            Tap(Strings.AccountDelete);
            AppFixture.WaitFor(() => AppFixture.Page.Title == Strings.SignInTitle);
            Assert.Null(UserDao.GetLastOrDefault());
            Assert.Equal(1, (await new SignInController().Post(new SignInRequest { PhoneNumber = phone })).Code);
        }
    }
}
