/*
 * Runs the account calls against the backend and keeps the shared SessionStore.User in step with
 * their replies. Sign-in and sign-up write the phone and profile into that user, so the validation
 * that follows sends that phone. A successful validation saves the user with a password that is
 * generated on first use. Update and delete then identify the account by that stored phone and
 * password. Each method returns the controller's task and reports its outcome through the
 * callback, with failures mapped to RegisterCode.Error or false.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Shared.Business.Components.Account;
using Shared.Business.Languages;
using Shared.Business.Storage;
using Shared.Business.Storage.Dao;
using Shared.Connect.Http;
using Xamarin.Essentials;

namespace Shared.Business.Components.Register
{
    /// <summary>
    /// The account calls: sign-in and sign-up ask the server to send a code by SMS, Validate
    /// confirms it and signs the user in on this phone, Trusted2 updates the profile, Delete2
    /// removes the account. The user in progress is SessionStore.User.
    /// </summary>
    public static class RegisterProcess
    {
        /// <summary>
        /// Sent as CountryCode with sign-up, validation, update and delete; the sign-in request
        /// does not carry it.
        /// </summary>
        private const string CountryCode = "84";

        public static Task DoSignIn(string phone, Action<RegisterCode, string, SignInResponse> callback)
        {
            // On error the callback gets RegisterCode.Error, a generic server message and the
            // reply as the controller passed it.
            return new SignInController()
                .OnSubscribe(new SignInRequest { PhoneNumber = phone })
                .OnError((error, response) => callback(RegisterCode.Error, Core.Resources.Strings.SNotServerInFor, response))
                .OnComplete(response =>
                {
                    // The phone is always replaced, but each profile field only when the reply
                    // carries it, so a null Name keeps the name already held.
                    var user = SessionStore.User;
                    user.Phone = phone;
                    user.Name = response.Name ?? user.Name;
                    user.Email = response.Email ?? user.Email;
                    user.Address = response.Address ?? user.Address;
                    user.ReferCode = response.Reference ?? user.ReferCode;
                    // The reply's numeric Code is cast straight to RegisterCode, so 1 becomes
                    // NotSignup, and a value with no named member passes through as a bare number.
                    callback((RegisterCode)response.Code, response.Message, response);
                });
        }

        /// <summary>Signs up the form's details (RegisterV2, with this device's) and has a code sent.</summary>
        public static Task DoRegister(AccountProperty property, Action<RegisterCode, string> callback)
        {
            // The form's values are written to the shared user before the call, so they stay there
            // even when registration fails.
            var user = SessionStore.User;
            user.Phone = property.PhoneNumber.Text;
            user.Name = property.Name.Text;
            user.Email = property.Email.Text;
            user.Address = property.Address.Text;
            user.ReferUser = property.PresenterReference.Text;
            // Mrs is sent only while the title combo box is visible, otherwise null; Language is
            // the active language's enum value as a short.
            return new RegisterControllerV2()
                .OnSubscribe(new RegisterRequestV2
                {
                    Language = (short)LanguageManager.Active,
                    PhoneNumber = user.Phone,
                    Email = user.Email,
                    Name = user.Name,
                    Reference = user.ReferUser,
                    CountryCode = CountryCode,
                    Mrs = property.NameTypeComboBox.IsVisible ? property.NameTypeComboBox.SelectedItem?.Text : null,
                    Address = user.Address,
                    Model = DeviceInfo.Model,
                    VersionRelease = DeviceInfo.VersionString,
                    Device = DeviceInfo.Name
                })
                .OnError((error, response) => callback(RegisterCode.Error, Core.Resources.Strings.SNotServerInFor))
                .OnComplete(response => callback((RegisterCode)response.Code, response.Message));
        }

        /// <summary>Confirms the code sent to the user's phone; on success the user is stored as signed in.</summary>
        public static Task DoValidate(string code, Action<bool> callback)
        {
            // An existing password is reused; without one, a new GUID in "N" form (32 hex digits,
            // no dashes) is used, and it is kept only if validation succeeds.
            var user = SessionStore.User;
            var password = user.Password ?? Guid.NewGuid().ToString("N");
            // Any Status other than 1 counts as failure, so the callback gets false for it just as
            // for a failed call.
            return new ValidateController()
                .OnSubscribe(new ValidateRequest { VerifyCode = code, CountryCode = CountryCode, Phone = user.Phone, Password = password })
                .IsError(response => response.Status != 1)
                .OnError((error, response) => callback(false))
                .OnComplete(response =>
                {
                    // Only here does the user become active and get saved through UserDao,
                    // together with the password the server accepted.
                    user.Password = password;
                    user.Name = response.Name ?? user.Name;
                    user.Email = response.Email ?? user.Email;
                    user.IsActive = true;
                    UserDao.Save(user);
                    callback(true);
                });
        }

        /// <summary>Sends the profile form (and the image at imagePath, if any) with Trusted2; on success stores it.</summary>
        public static Task DoUpdate(AccountProperty property, string imagePath, Action<bool, string> callback)
        {
            var user = SessionStore.User;
            // The account is identified by the stored phone and password, while the profile comes
            // from the form. The image file is read whole and Base64-encoded, and a null or empty
            // path sends no image. Status other than 1 is a failure, reported with the reply's
            // message when there is one.
            return new TrustController()
                .OnSubscribe(new UpdateAccRequest
                {
                    Language = (short)LanguageManager.Active,
                    CountryCode = CountryCode,
                    PhoneNumber = user.Phone,
                    Password = user.Password,
                    Email = property.Email.Text,
                    Name = property.Name.Text,
                    ImageBase64 = string.IsNullOrEmpty(imagePath) ? null : Convert.ToBase64String(File.ReadAllBytes(imagePath)),
                    Address = property.Address.Text
                })
                .IsError(response => response.Status != 1)
                .OnError((error, response) => callback(false, response?.Message ?? Core.Resources.Strings.SNotServerInFor))
                .OnComplete(response =>
                {
                    // The user is changed only after the server accepts, and only the text fields
                    // are copied; nothing of the image is stored here.
                    user.Name = property.Name.Text;
                    user.Email = property.Email.Text;
                    user.Address = property.Address.Text;
                    UserDao.Save(user);
                    callback(true, response.Message);
                });
        }

        /// <summary>Removes the account (Delete2); on success the user is removed from this phone too.</summary>
        public static Task DoDelete(Action<bool> callback)
        {
            var user = SessionStore.User;
            // Status other than 1 is a failure and leaves the local user untouched.
            return new DeleteController()
                .OnSubscribe(new RemoveAccRequest { CountryCode = CountryCode, PhoneNumber = user.Phone, Password = user.Password })
                .IsError(response => response.Status != 1)
                .OnError((error, response) => callback(false))
                .OnComplete(response =>
                {
                    // Every stored user is deleted and the session gets a fresh User, so nothing
                    // of the removed account stays in the session.
                    UserDao.DeleteAll();
                    SessionStore.User = new Storage.Bo.User();
                    callback(true);
                });
        }
    }
}
