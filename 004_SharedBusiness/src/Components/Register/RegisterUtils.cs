using System;
using Shared.Business.Config;
using Shared.Business.Storage.Preference;
using Shared.Core.Extender;

namespace Shared.Business.Components.Register
{
    public static class RegisterUtils
    {
        /// <summary>A user not signed up yet: the sign-in page of the theme.</summary>
        public static void ShowRegister()
        {
            PageMap.SetRoot(PageMap.NavigationNextPage.GetSignInPage());
        }

        /// <summary>The page where the code sent by SMS is typed, over the current one.</summary>
        public static async void ShowValidateSmsPage()
        {
            await PageMap.Navigation.PushAsync(PageMap.NavigationNextPage.GetValidateSmsPage());
        }

        public static async void ShowSignUpPage(string phoneNumber)
        {
            await PageMap.Navigation.PushAsync(PageMap.NavigationNextPage.GetSignUpPage(phoneNumber));
        }

        /// <summary>The profile of the signed-in user, over the current page.</summary>
        public static async void ShowAccountPage()
        {
            await PageMap.Navigation.PushAsync(new Account.AccountPage());
        }

        /// <summary>A code was just sent: no new one may be asked for until the config's wait is over.</summary>
        public static void SetSharedTimeWaitSms(AccountConfig accountConfig)
        {
            var now = DateTime.Now.CurrentSeconds();
            SharedCache.TimeWaitSmsV2 = new SharedTimeWaitSms { StartTime = now, EndTime = now + accountConfig.TimeWaitSms };
        }
    }
}
