/*
 * Checks the partner themes and styles that the synced AppStyleConfig selects. StartTheme adds
 * that config row, whose value is a JSON string with Theme and Style, to the fake backend's
 * configs, then restarts the app. It waits until the booking page holds the new-UI fragment, the
 * theme's next-fragment strategy and a geocoded pickup. The constructor and Dispose both clear
 * VersionDataDao. The clear in the constructor makes the sync send the configs again, and the
 * clear in Dispose keeps the next start from keeping the theme. Each test then walks a theme's own
 * pages, or drives FavoriteCompanyViewModel directly with hand-built companies.
 */
using System.Linq;
using System.Threading;
using Android.App;
using Newtonsoft.Json.Linq;
using Shared.Business.Components;
using Shared.Business.Components.Branch.JalbeTor;
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Main;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Dao;
using Shared.Data;
using TordeNex.AndroidHost;
using TordeNex.Server;
using Xunit;
using CompanyType = Shared.Business.Constant.CompanyType;

namespace TordeNex.Tests.App
{
    /// <summary>The partner themes, each picked by the synced AppStyleConfig.</summary>
    [Collection("App")]
    public class ThemeTests : System.IDisposable
    {
        public ThemeTests(AppFixture app)
        {
            AppFixture.PhoneOnline();
            AndroidDevice.SetLocation(10.7726, 106.6981);
            UserDao.DeleteAll();
            BaseRepository.Instance.Add(new User { Phone = "0900000001", IsActive = true });
            // Without this, the sync would treat the configs as current and would not fetch the
            // added style row.
            VersionDataDao.DeleteAll(); // the sync sends the configs (with the theme) again
        }

        /// <summary>The next start syncs every table again: the theme set here is forgotten.</summary>
        public void Dispose() => VersionDataDao.DeleteAll();

        /// <summary>
        /// Null whenever the current page is not the booking page. The wait for Page != null after
        /// a confirm relies on this.
        /// </summary>
        private static BookingPageViewModel Page => AppFixture.Page.BindingContext as BookingPageViewModel;

        /// <summary>The app started with the theme; its booking page up once the strategy is the theme's (ready).</summary>
        private static BackendServer StartTheme(string theme, System.Func<NextFragment, bool> ready, string style = "NewUi")
        {
            // The value is stored as a JSON string inside the row, not as a nested object.
            var server = AppFixture.StartServer(configs: rows => rows.Add(new JObject
            {
                ["Key"] = "AppStyleConfig", ["Value"] = new JObject { ["Theme"] = theme, ["Style"] = style }.ToString()
            }));
            AppFixture.Restart();
            // The predicate is checked against NextFragment, so each caller names the strategy
            // type its theme should install.
            AppFixture.WaitFor(() => Page?.FragmentViewModel is BookingFragmentViewModel && ready(Page.NextFragment) && SessionStore.ActiveBooked.SrcAddress?.FormattedAddress != null);
            return server;
        }

        [Fact]
        public void JalbeTorFavouriteCompaniesAreStoredAndAskedFirst()
        {
            using var server = StartTheme("TordeNex", next => next is JalbeTorNextFragment, style: "JalbeTor"); // JalbeTor is a style bit
            AppFixture.Tap(Strings.BookTaxiBtn);
            // Booking moves to the confirm fragment, whose company row opens the favourite-company
            // page.
            AppFixture.WaitFor(() => Page.FragmentViewModel is BookingConfirmFragmentViewModel);
            AppFixture.Tap(Strings.BookCompanyTitle);
            AppFixture.WaitFor(() => AppFixture.Page is FavoriteCompanyPage);
            var companies = (FavoriteCompanyViewModel)AppFixture.Page.BindingContext;
            AppFixture.Tap("TordeNex Express");
            AppFixture.Tap(Strings.BtnConfirm);
            AppFixture.WaitFor(() => Page != null);
            // The active keys are read from the page's rows, which include the group row's key.
            var chosen = companies.DataSet.Where(m => m.IsActive).Select(m => m.Company.CompanyKey).OrderBy(k => k).ToList();
            Assert.Contains(3, chosen); // with the group row too when it was the only company under it shown
            // The same keys must be stored as Favorite companies.
            Assert.Equal(chosen, CompanyDao.All().Where(c => c.CompanyType == CompanyType.Favorite).Select(c => c.CompanyKey).OrderBy(k => k));
            // The keys must also be the ones the TCP process asks for.
            Assert.Equal(chosen, new ViewCarTcpProcessJalbeTor(Page).GetFavCompany().OrderBy(k => k));
        }

        [Fact]
        public void CynoVanFavouritePlaceIsAddedFromTheMapUsedAndDeleted()
        {
            using var server = StartTheme("CynoVan", next => next is Shared.Business.PartnerComponents.CynoVan.Book.NextFragmentOfXt);
            // This theme's booking fragment is its own confirm view model.
            Assert.IsType<Shared.Business.PartnerComponents.CynoVan.Book.BookingConfirmOfXtViewModel>(Page.FragmentViewModel);
            AppFixture.Tap(Strings.FavoriteLocationDashboard);
            AppFixture.WaitFor(() => AppFixture.Page is Shared.Business.PartnerComponents.CynoVan.HighlightLocation.HighlightLocationPage);
            var places = (Shared.Business.PartnerComponents.CynoVan.HighlightLocationPageViewModel)AppFixture.Page.BindingContext;
            AppFixture.Tap(Strings.AddFavoritePoint);
            Shared.Business.PartnerComponents.CynoVan.HighlightLocation.AddFavouriteLocationModalViewModel add = null;
            AppFixture.WaitFor(() => (add = AppFixture.App.MainPage.Navigation.ModalStack.LastOrDefault()?.BindingContext as Shared.Business.PartnerComponents.CynoVan.HighlightLocation.AddFavouriteLocationModalViewModel)?.ShowActionConfirm == true);
            // The text-change command is run directly instead of typing into a field.
            AndroidDevice.RunOnMain(() => add.AutoCompleteVm.TextChangeCommand.Execute("landmark"));
            AppFixture.WaitFor(() => add.AutoCompleteVm.DataSet?.Count == 1);
            // The tap arguments are built by hand to stand in for a list tap on the first result.
            AndroidDevice.RunOnMain(() => add.ItemTapCommand.Execute(new Syncfusion.ListView.XForms.ItemTappedEventArgs { ItemData = add.AutoCompleteVm.DataSet[0] }));
            AppFixture.WaitFor(() => add.GymAddress?.StartsWith("Landmark 81") == true && add.ShowActionConfirm);
            // The location name is filled from the picked place's name.
            Assert.Equal("Landmark 81", add.LocationName.Text);
            // The confirm is sent 600 ms after the pick.
            Thread.Sleep(600);
            AndroidDevice.RunOnMain(() => add.ConfirmAddressCommand.Execute(null));
            // The new place must be listed and the modal closed.
            AppFixture.WaitFor(() => places.DataSet?.Count == 1 && AppFixture.App.MainPage.Navigation.ModalStack.Count == 0);

            // Tapping the saved place makes it the destination.
            AppFixture.Tap("Landmark 81");
            AppFixture.WaitFor(() => SessionStore.ActiveBooked.DstAddress?.FormattedAddress?.StartsWith("Landmark 81") == true);
            AppFixture.Tap(Strings.FavoriteLocationDashboard);
            // The page is a new instance, so places is taken again from its binding context.
            AppFixture.WaitFor(() => AppFixture.Page is Shared.Business.PartnerComponents.CynoVan.HighlightLocation.HighlightLocationPage page
                                     && (places = (Shared.Business.PartnerComponents.CynoVan.HighlightLocationPageViewModel)page.BindingContext).DataSet?.Count == 1);
            AndroidDevice.RunOnMain(() => places.DeleteFavouriteCommand.Execute(places.DataSet[0]));
            AppFixture.WaitFor(() => places.DataSet.Count == 0);
        }

        [Fact]
        public void TheGroupRowTogglesEveryCompanyAndIsOnOnlyWhenAllAre()
        {
            // Company 1 is the group, and 2 and 3 are its children. Only 3 starts as a favourite.
            var companies = new[]
            {
                new Company { CompanyKey = 1, Name = "Group", CompanyOption = new CompanyOption { GroupName = "G" } },
                new Company { CompanyKey = 2, Name = "A", ParentId = 1, CompanyOption = new CompanyOption { GroupName = "A" } },
                new Company { CompanyKey = 3, Name = "B", ParentId = 1, CompanyType = CompanyType.Favorite, CompanyOption = new CompanyOption { GroupName = "B" } }
            };
            var model = new FavoriteCompanyViewModel();
            model.UpdateParam(companies.ToList());
            var (group, a, b) = (model.DataSet[0], model.DataSet[1], model.DataSet[2]);
            // The group row is off because not every child is on.
            Assert.True(group.IsParent && !group.IsActive && b.IsActive);

            // Tapping A turns it on. With B already on, every child is on and the group follows.
            model.ItemTappedExecute(a); // now every child is on
            Assert.True(group.IsActive);
            model.ItemTappedExecute(group); // the group turns every company off
            Assert.False(a.IsActive || b.IsActive || group.IsActive);
            // The tap also resets CompanyType on the Company objects that were passed in, not only
            // on the rows.
            Assert.All(companies, c => Assert.Equal(CompanyType.Normal, c.CompanyType));

            // Companies whose group name is missing or blank keep a row each.
            model.UpdateParam(new System.Collections.Generic.List<Company>
            {
                new Company { CompanyKey = 4, Name = "C", ParentId = 1, CompanyOption = new CompanyOption() },
                new Company { CompanyKey = 5, Name = "D", ParentId = 1, CompanyOption = new CompanyOption() },
                new Company { CompanyKey = 6, Name = "E", ParentId = 1, CompanyOption = new CompanyOption { GroupName = " " } },
                new Company { CompanyKey = 7, Name = "F", ParentId = 1, CompanyOption = new CompanyOption { GroupName = " " } }
            });
            Assert.Equal(new[] { "C", "D", "E", "F" }, model.DataSet.Select(m => m.Name));
        }

        [Fact]
        public void DashboardBackWithAPopupOpenClosesOnlyThePopup()
        {
            // Any next fragment is accepted; only the style matters here.
            using var server = StartTheme("TordeNex", next => true, style: "DashboardAndOldUi");
            var fragment = Page.FragmentViewModel;
            // A bare popup is pushed so the back press has something to close.
            AndroidDevice.RunOnMain(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new Rg.Plugins.Popup.Pages.PopupPage()));
            AndroidDevice.Back();
            AppFixture.WaitFor(() => !Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Any());
            AndroidDevice.WaitForIdle();
            // The same fragment means the back press did not also navigate the booking page.
            Assert.Same(fragment, Page.FragmentViewModel);
            Assert.Equal(NavigationType.Back, Page.Header.NavigationType);
        }

        [Fact]
        public void EachThemePicksItsStrategyAndPages()
        {
            using var server = StartTheme("GalteTix", next => next is Shared.Business.PartnerComponents.GalteTix.Book.NextFragmentGalteTix);
            Assert.IsType<Shared.Business.PartnerComponents.GalteTix.NavigationNextPageByGalteTix>(PageMap.NavigationNextPage);
            // The theme's navigation gives a sign-in page type.
            Assert.IsAssignableFrom<Shared.Business.Components.Register.SignInPage>(PageMap.NavigationNextPage.GetSignInPage("0911222333"));
            PageMap.NavigationNextPage.ShowVehicleTypePopup(new Shared.Business.Components.Home.Confirm.VehicleTypeParam());
            // The theme's vehicle-type popup must be on top with rows loaded.
            AppFixture.WaitFor(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault() is Shared.Business.PartnerComponents.GalteTix.Book.VehicleTypePopupGalteTix popup
                                     && ((Shared.Business.Components.Home.Confirm.VehicleTypeViewModel)popup.BindingContext).DataSet.Count > 0);
        }
    }
}
