using System;
using System.Threading.Tasks;
using Shared.Business.Components.Permissions;
using Shared.Core.Dialog;
using Shared.Core.Utilities;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components
{
    /// <summary>
    /// Where the app goes: the main pages are set as the root of the app's navigation.
    /// </summary>
    public static class PageMap
    {
        public static NavigationNextPage NavigationNextPage { get; set; } = new NavigationNextPage();

        public static INavigation Navigation => Application.Current.MainPage.Navigation;

        public static void ToMainBooking()
        {
            SetRoot(NavigationNextPage.GetMainBookingPage());
        }

        /// <summary>
        /// A registered user without location permission: asks for it, then goes on to booking.
        /// </summary>
        public static async void ShowAlertLocationPermissionPage()
        {
            await LfPopupPage.DismissAll();
            await UnitDialog.Get()
                .SetMessage(Resources.Strings.LocationPermissionAlert)
                .SetAcceptLabel(Core.Resources.Strings.BtnOk)
                .SetAcceptAction(a => NativeHelperService.Current.CheckPermissions(PermissionUtils.GetLocationPermissions(), state =>
                {
                    if (state == Core.Dependency.PermissionState.Granted) ToMainBooking();
                    else ShowAlertLocationPermissionPage();
                }, 1))
                .Show();
        }

        /// <summary>
        /// The hotline popup: calls it or not, then runs the action.
        /// </summary>
        public static async void ShowCallPopup(Action onClosed)
        {
            var hotline = Config.ConfigParam.GetString("Hotline");
            await LfPopupPage.DismissAll();
            await PairDialog.Get()
                .SetMessage(hotline)
                .SetAcceptLabel(Resources.Strings.BtnCall)
                .SetAcceptAction(async a =>
                {
                    await Xamarin.Essentials.Launcher.OpenAsync("tel:" + hotline);
                    onClosed?.Invoke();
                })
                .SetCancelLabel(Core.Resources.Strings.BtnCancel)
                .SetCancelAction(a => onClosed?.Invoke())
                .Show();
        }

        /// <summary>The developer screen (reached by tapping the title of the sync error).</summary>
        public static async void ToDeveloper()
        {
            await LfPopupPage.DismissAll();
            await Navigation.PushModalAsync(new ZDeveloper.DeveloperNavigationPage());
        }

        /// <summary>Closes the page in front.</summary>
        public static void Back()
        {
            Navigation.PopAsync();
        }

        public static Task GoBack() => Navigation.PopAsync();

        public static void Next(Page page)
        {
            Navigation.PushAsync(page);
        }

        /// <summary>Back to the booking page with the id: the pages over it close.</summary>
        public static async void GoToPage(string id)
        {
            while (Navigation.NavigationStack.Count > 1 && (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].BindingContext as Home.Main.BookingPageViewModel)?.Id != id)
                await Navigation.PopAsync(false);
        }

        /// <summary>Takes the booking page with the id out of the pages (those over it stay).</summary>
        public static void RemoveCenterPage(string id)
        {
            foreach (var page in Navigation.NavigationStack)
            {
                if ((page.BindingContext as Home.Main.BookingPageViewModel)?.Id != id) continue;
                Navigation.RemovePage(page);
                return;
            }
        }

        internal static void SetRoot(Page page)
        {
            Application.Current.MainPage = new NavigationPage(page);
        }
    }
}
