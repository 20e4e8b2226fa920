/*
 * Shows the active region's routes as a row of tabs that share the device width. A tap marks the
 * chosen tab and broadcasts its route with the "SelectedRoute" message. RouteSelectionTabs is the
 * XAML grid. RouteSelectionTabsVm builds the RoutesTabModel list once in its constructor from
 * SessionStore.ActiveBooked.ActiveRegion, and RoutesTabModel turns its IsActive flag into
 * background and text colours.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Shared.Business.Models;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Core.Extender;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Shared.Core.Utilities;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace Shared.Business.Components.Branch.OldUI.Book
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RouteSelectionTabs : Grid
    {
        public RouteSelectionTabs()
        {
            InitializeComponent();
        }
    }

    public class RouteSelectionTabsVm: BindableBase
    {
        /// <summary>
        /// This caps only the width calculation, not the list: with more than three routes every
        /// tab gets a third of the width.
        /// </summary>
        const int RouteMaxItem = 3;

        private ObservableCollection<RoutesTabModel> _routesList;
        public ObservableCollection<RoutesTabModel> RoutesList
        {
            get => _routesList;
            set => SetProperty(ref _routesList, value);
        }

        public DelegateCommand<object> ListRouteTapCommand { get; set; }

        private int _routeWidth;
        public int RouteWidth
        {
            get => _routeWidth;
            set => SetProperty(ref _routeWidth, value);
        }

        public RouteSelectionTabsVm()
        {
            ListRouteTapCommand = new DelegateCommand<object>(ListRouteTapExecute, 500);
            GetRouteList();
        }

        private void GetRouteList()
        {
            // Without an active region, the width falls back to a three-way split and RoutesList
            // becomes null.
            RouteWidth = CalcWidth(SessionStore.ActiveBooked.ActiveRegion?.Routes.Count ?? RouteMaxItem);
            // The width is computed first because each tab model copies it at construction, so a
            // later change to RouteWidth does not resize existing tabs.
            RoutesList = SessionStore.ActiveBooked.ActiveRegion?.Routes.Select(route => new RoutesTabModel(route, RouteWidth)).ToObservableCollection();
        }

        private void ListRouteTapExecute(object obj)
        {
            // Only taps on records with data go further, so taps on other list item types are
            // ignored.
            if(obj is ItemTappedEventArgs tapped && tapped.ItemType == ItemType.Record && tapped.ItemData != null)
            {
                var route = tapped.ItemData.CastObject<RoutesTabModel>();

                if (route == null) return;

                //Wasn't select the same
                if (SessionStore.ActiveBooked.Route != null && SessionStore.ActiveBooked.Route.RouteId == route.Route.RouteId) return;
                    
                // Matching by RouteId leaves only the tab or tabs with the tapped id active and
                // turns every other tab inactive.
                foreach (var model in RoutesList)
                {
                    model.IsActive = model.Route.RouteId == route.Route.RouteId;
                }
                
                // Subscribers receive the underlying Route, not the tab model, with this view
                // model as sender.
                MessagingCenter.Send(this, "SelectedRoute", route.Route);
            }   
        }

        /// <summary>
        /// DeviceWidth minus 10 is split with integer division: for 370, two routes give 180 each,
        /// while zero or five routes give 120.
        /// </summary>
        private int CalcWidth(int count)
        {
            var width = Utils.DeviceWidth - 10;
            return count > 0 && count <= RouteMaxItem ? width / count : width / RouteMaxItem;
        }
    }
    
    public class RoutesTabModel : Base.BaseViewModel
    {
        public RoutesTabModel(Route route, int routeWidth)
        {
            Route = route;
            // The name comes from SessionStore.GetDefaultStrings choosing between the Vi and En
            // names, then is trimmed and capitalised.
            RouteName = SessionStore.GetDefaultStrings(route.RouteNameVi, route.RouteNameEn).Trim().CapitalizeFirstChar();
            // Going through the IsActive setter here also sets the starting colours.
            IsActive = route.IsActive;
            RouteWidth = routeWidth;
        }

        public Route Route { get; set; }
        public string RouteName { get; set; }

        public Color BgColor
        {
            get => _bgColor;
            set => SetProperty(ref _bgColor, value);
        }

        public Color TextColor
        {
            get => _textColor;
            set => SetProperty(ref _textColor, value);
        }

        private bool _isActive;

        public bool IsActive
        {
            get{ return _isActive; }
            // The flag itself raises no change notification; only the BgColor and TextColor
            // assignments below notify bindings.
            set
            {
                _isActive = value;
                if (value)
                {
                    BgColor = Colors.Primary;
                    TextColor = Color.White;
                }
                else
                {
                    BgColor = Color.White;
                    TextColor = Color.DimGray;
                }
            } 
        }

        public int RouteWidth { get; set; }


    }
}
