using System.Collections.ObjectModel;
using System.Windows.Input;
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Main.Maps;
using Shared.Business.Components.MemberCard;
using Shared.Business.Components.Register;
using Shared.Business.Components.Support;
using Shared.Business.Storage;
using Shared.Business.Utilities;
using Shared.Core.JLocation;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Shared.Core.Widget;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Strings = Shared.Business.Resources.Strings;

namespace Shared.Business.Components.Home.Main
{
    /// <summary>
    /// The main booking page: the map, the header and drawer, the top alert, and the fragment in
    /// front (StepContent), which its next-fragment strategy picks. Location fixes go to the
    /// booking fragment's process.
    /// </summary>
    public class BookingPageViewModel : BaseViewModel, IPageViewModel
    {
        private View _stepContent;

        public BookingPageViewModel()
        {
            NextFragment = PageMap.NavigationNextPage.GetBookNextFragment(this);
            Header = new HeaderViewModel(this);
        }

        public NextFragment NextFragment { get; }

        /// <summary>Tells this page from the others on the navigation stack.</summary>
        public string Id { get; } = System.Guid.NewGuid().ToString("N");

        public HeaderViewModel Header { get; }

        public TopAlertViewModel HomeTopAlert { get; } = new TopAlertViewModel();

        public MapManager MapManager { get; private set; }

        /// <summary>The fragment in front.</summary>
        public View StepContent
        {
            get => _stepContent;
            set => SetProperty(ref _stepContent, value);
        }

        public MainViewModel FragmentViewModel => StepContent?.BindingContext as MainViewModel;

        public string FullNameAndVersion => SessionStore.User.Name;

        public string PhoneAndVersion => SessionStore.User.Phone;

        public ImageSource ImageAndVersion => null;

        public string VersionApp => "Version " + Xamarin.Essentials.AppInfo.VersionString;

        public void UpdateMapInfo(MapView mapView)
        {
            MapManager = mapView.MapManager;
            mapView.CameraIdled += (sender, e) => (FragmentViewModel as BookingFragmentViewModel)?.OnCameraIdled(e.Position);
        }

        public void ShowView(View view, object param)
        {
            var previous = FragmentViewModel;
            StepContent = view;
            previous?.OnReplace(FragmentViewModel);
            FragmentViewModel?.OnShow(this);
        }

        public override async void OnCreateView()
        {
            var fuse = DependencyService.Get<IFuseLocation>();
            if (fuse != null) fuse.LocationChanged += OnLocationChanged;
            await LocationUpdateChanged.StartLocationUpdateWhenEnableGps();
            NextFragment.ShowBookingFragment(BookingFragmentNavigationType.Load);
            if (!SessionStore.CurrentLocation.Equals(new Position(0, 0)))
                (FragmentViewModel as BookingFragmentViewModel)?.BookingProcess.OnLocationChanged(SessionStore.CurrentLocation);
        }

        /// <summary>Back in front (e.g. after the profile was saved): the drawer's header reads the user again.</summary>
        public override void OnAppearView()
        {
            RaisePropertyChanged(nameof(FullNameAndVersion));
            RaisePropertyChanged(nameof(PhoneAndVersion));
        }

        public override void OnDestroy()
        {
            var fuse = DependencyService.Get<IFuseLocation>();
            if (fuse != null) fuse.LocationChanged -= OnLocationChanged;
        }

        private void OnLocationChanged(IFuseLocation fuse, Xamarin.Essentials.Location location)
        {
            if (location == null) return;
            Device.BeginInvokeOnMainThread(() =>
                (FragmentViewModel as BookingFragmentViewModel)?.BookingProcess.OnLocationChanged(new Position(location.Latitude, location.Longitude)));
        }
    }

    /// <summary>The old layout uses the booking page as it is.</summary>
    public class BookingPageOfNewUiViewModel : BookingPageViewModel
    {
    }

    /// <summary>The page header: menu (or back) icon and title; the drawer's header and menu.</summary>
    public class HeaderViewModel : BindableBase
    {
        private const string IconMenu = "\uf0c9";
        private const string IconBack = "\uf060";
        private const string IconClose = "\uf00d";
        private readonly BookingPageViewModel _page;
        private string _iconNameMenu = IconMenu;
        private bool _isBack;
        private JNavigationDrawer _drawer;

        public HeaderViewModel(BookingPageViewModel page)
        {
            _page = page;
            MenuCommand = new DelegateCommand<JNavigationDrawer>(drawer =>
            {
                _drawer = drawer;
                if (!_isBack) drawer?.ToggleDrawer();
                else OnBackButtonPressed();
            });
            AccountInfoTapCommand = new DelegateCommand(RegisterUtils.ShowAccountPage, 500);
            DrawerMenus = new ObservableCollection<object>
            {
                new DrawerMenuItem(FontAwesome.History, Strings.HistoryTitle, () => new LfContentPage
                {
                    Title = Strings.HistoryTitle,
                    Content = new ScrollView { Content = PageMap.NavigationNextPage.GetDashboardHistoryTabView(false) }
                }),
                new DrawerMenuItem(FontAwesome.IdCard, Strings.MemberCardTitle, () => new MemberCardPage()),
                new DrawerMenuItem(FontAwesome.Headset, Strings.SSupport, () => new SupportPage())
            };
            // A row tapped closes the drawer and opens its page over the booking page.
            MenuItemTapCommand = new DelegateCommand<ItemTappedEventArgs>(args =>
            {
                if (!(args?.ItemData is DrawerMenuItem item)) return;
                if (_drawer != null) _drawer.IsOpen = false;
                PageMap.Next(item.Page());
            }, 500);
        }

        public string Title => Resources.StringExtended.AppName;

        public bool IsVisible => true;

        public string IconNameMenu
        {
            get => _iconNameMenu;
            set => SetProperty(ref _iconNameMenu, value);
        }

        public ICommand MenuCommand { get; }

        public ICommand DrawerToggleCommand { get; } = new DelegateCommand(null);

        public ICommand AccountInfoTapCommand { get; }

        /// <summary>The drawer's menu: trip history, member card, support.</summary>
        public ObservableCollection<object> DrawerMenus { get; }

        public ICommand MenuItemTapCommand { get; }

        /// <summary>
        /// Back (the header's back or close icon, or the back key): the fragment takes it first; a
        /// later step that leaves it goes back to the booking fragment. False: nothing took it.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            if ((_page.FragmentViewModel as BookingFragmentViewModel)?.OnBackButtonPressed() == true) return true;
            if (!_isBack) return false;
            SetMenuHeader();
            _page.NextFragment.ShowBookingFragment(BookingFragmentNavigationType.BackFormConfirm);
            return true;
        }

        /// <summary>Menu: the icon opens the drawer; Back and Close: the fragment (or the booking fragment) takes the tap.</summary>
        public NavigationType NavigationType { get; private set; } = NavigationType.Menu;

        public void SetMenuHeader() => SetHeader(NavigationType.Menu, IconMenu);

        /// <summary>The header of a later step: its icon goes back to the booking fragment.</summary>
        public void SetBackHeader() => SetHeader(NavigationType.Back, IconBack);

        /// <summary>The header while a route is shown: its icon drops the destination.</summary>
        public void SetCloseHeader() => SetHeader(NavigationType.Close, IconClose);

        private void SetHeader(NavigationType type, string icon)
        {
            NavigationType = type;
            _isBack = type != NavigationType.Menu;
            IconNameMenu = icon;
        }
    }

    /// <summary>A row of the drawer's menu: its icon and name, and the page it opens.</summary>
    public class DrawerMenuItem
    {
        public DrawerMenuItem(string icon, string name, System.Func<Page> page)
        {
            DrawerIcon = icon;
            DrawerNamer = name;
            Page = page;
        }

        public string DrawerIcon { get; }

        public string DrawerNamer { get; }

        public Color BackGroundColor => Color.Transparent;

        public Color TextColor => Color.Black;

        public System.Func<Page> Page { get; }
    }

    public enum NavigationType
    {
        Menu,
        Back,
        Close
    }

    /// <summary>The alert bar at the top of the page (hidden until there is something to say).</summary>
    public class TopAlertViewModel : BindableBase
    {
        private string _msg;
        private bool _isVisible;

        public string Msg
        {
            get => _msg;
            set => SetProperty(ref _msg, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public Color BgColor => Color.FromHex("#FFF3CD");

        public Color TextColor => Color.Black;

        public ICommand Command { get; } = new DelegateCommand(null);
    }
}
