/*
 * Sets up the address search page from a view model and a map. It clears the pull-search list,
 * binds the view model, stores a route built from the map centre and the saved route coordinates,
 * and gives StarView an item template with a star cell and a remove cell. A tap in either cell
 * runs a command on the page's view model and passes the tapped item. The address layout is shown
 * only when there is no transport data and the shared order data is still unset.
 */
using Shared.Business.AppConfig;
using Shared.Connect.Request;
using Shared.Connect.Response;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using Shared.Core.Log;
using Xamarin.Forms.GoogleMaps;
using Shared.Core.Widget;
using RS = Shared.Core.Resources;

namespace Shared.Business.Components.Search
{
    public partial class SearchAddressV2Page : LfContentPage
    {
        public SearchAddressV2Page_ViewModel PageViewModel;

        public SearchAddressV2Page(SearchAddressV2Page_ViewModel pageViewModel, Map map)
        {
            // InitializeComponent creates the XAML-named elements, so StarView and AddressLayout
            // used below are only set after it runs.
            InitializeComponent();
            this.PageViewModel = pageViewModel;
            // The list is replaced before BindingContext is set, so the page binds to an empty
            // list rather than whatever list the view model held before.
            pageViewModel.PULLSEARCH_ITEMS = new List<PULLSEARCH_ITEM>();
            BindingContext = pageViewModel;
            this.Title = this.PageViewModel.TITLE;

            Route route = new Route(0, map.Center, SaveController<RouteController>.SHARE.Data.Latitude, SaveController<RouteController>.SHARE.Data.Longitude);
            pageViewModel.DataRoute = route;

            StarView.ItemTemplate = new DataTemplate(() =>
            {
                Grid grid = new Grid
                {
                    ColumnSpacing = 0,
                    ColumnDefinitions = {
                    new ColumnDefinition{ Width = GridLength.Star},
                    new ColumnDefinition{ Width = GridLength.Star},
                }
                };

                TapGestureRecognizer tapStar = new TapGestureRecognizer();
                // Each template cell gets its list item as BindingContext, so the command is
                // reached through the page itself (source: this) and the page's BindingContext,
                // which is the view model.
                tapStar.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapStarCommand", source: this));
                // The "." path binds the whole item, so the command receives the tapped entry as
                // its parameter.
                tapStar.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                JIcon starIcon = new JIcon{ FontFamily = RS.FontFamily.FontAwesome5ProLight, Size = 24, TextIcon = "\uF005" , HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center};
                starIcon.SetBinding(Label.TextColorProperty, "StarColor");

                Grid grid_left = new Grid
                {
                    BackgroundColor = Color.FromRgba(0, 158, 218, 255),
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    GestureRecognizers =
                    {
                        tapStar
                    },
                    Children = {
                    starIcon
                }
                };

                TapGestureRecognizer tapRemove = new TapGestureRecognizer();
                tapRemove.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapRemoveCommand", source: this));
                tapRemove.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                Grid grid_right = new Grid
                {
                    BackgroundColor = Color.Red,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    GestureRecognizers =
                    {
                        tapRemove
                    },
                    Children = {
                    new JIcon{ FontFamily = RS.FontFamily.FontAwesome5ProLight, Size = 24, Color = Color.White, TextIcon = "\uF2ED", HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center}
                }
                };

                // The star cell goes in column 0 and the remove cell in column 1; because both
                // columns are star-sized, each takes half the row.
                grid.Children.Add(grid_left, 0, 0);
                grid.Children.Add(grid_right, 1, 0);
                return grid;
            });


            // Every check must hold to show the layout: for example, HasData false, ShopTableID 0,
            // PathID 0 and a CaroseriesID different from ConfigApp.AppID. If any one fails, the
            // layout is hidden.
            if (!TransportController.HasData && SaveController<OrderController>.SHARE.Data.ShopTableID == 0 && SaveController<OrderController>.SHARE.Data.PathID == 0 && ConfigApp.AppID != SaveController<OrderController>.SHARE.Data.CaroseriesID && SaveController<OrderController>.SHARE.Data.ShopTableID == 0)
            {
                AddressLayout.IsVisible = true;
            }
            else
            {
                AddressLayout.IsVisible = false;
            }
        }
    }
}
