/*
 * Builds the address search page in code and binds its views to a new SearchAddressViewModelV2,
 * passing the entry text to TextChangeCommand.
 */
using Shared.Business.Config;
using Shared.Connect;
using Shared.Core.Behavior;
using Shared.Core.Resources;
using Shared.Core.Widget;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Search
{
    public partial class SearchAddressV2Page : LfContentPage
    {
        // The named views of SearchAddressV2Page.xaml, which this code-built InitializeComponent replaces.
        private SearchAddressV2Page MyPageName;
        private JEntry EtAddress;

        /// <summary>
        /// Results and history share row 2, so their bound visibility flags decide which one shows.
        /// </summary>
        private void InitializeComponent()
        {
            MyPageName = this;
            BackgroundColor = Color.Transparent;
            this.SetBinding(TitleProperty, "ViewKind.Title");
            NavigationPage.SetHasNavigationBar(this, true);
            BindingContext = new SearchAddressViewModelV2();

            var selectGymItem = new ToolbarItem
            {
                IconImageSource = new FontImageSource
                {
                    Glyph = "\uF276",
                    FontFamily = FontFamily.FontAwesome5Solid,
                    Size = 24,
                    Color = Color.White
                }
            };
            selectGymItem.SetBinding(MenuItem.CommandProperty, "SelectGymAddressCommand");
            ToolbarItems.Add(selectGymItem);

            var rootGrid = new Grid { RowSpacing = 0 };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentGrid, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Search bar
            var searchFrame = new JFrame
            {
                BackgroundColor = Color.White,
                CornerRadius = 5f,
                HeightRequest = 45
            };
            var searchGrid = new Grid();
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            searchGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var markerIcon = new JIcon
            {
                Padding = new Thickness(16, 0),
                FontFamily = FontFamily.FontAwesome5Solid,
                Size = 25,
                TextIcon = "\uF21D",
                VerticalOptions = LayoutOptions.Center,
                Color = Colors.Primary
            };
            Grid.SetColumn(markerIcon, 0);
            searchGrid.Children.Add(markerIcon);

            var entryLayout = new StackLayout { VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(entryLayout, 1);
            EtAddress = new JEntry
            {
                FontSize = 16,
                TextColor = Shared.Business.Resources.Colors.TextColorDark
            };
            EtAddress.SetBinding(Entry.PlaceholderProperty, "ViewKind.PlaceHolder");
            EtAddress.SetBinding(Entry.TextProperty, "SearchText");
            var textChangedBehavior = new EventToCommandBehavior();
            textChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "TextChangeCommand");
            textChangedBehavior.SetBinding(EventToCommandBehavior.CommandParameterProperty, new Binding("Text", source: EtAddress));
            textChangedBehavior.SetValue(EventToCommandBehavior.EventNameProperty, "TextChanged");
            EtAddress.Behaviors.Add(textChangedBehavior);
            entryLayout.Children.Add(EtAddress);
            searchGrid.Children.Add(entryLayout);

            var searchIcon = new JIcon
            {
                Color = Colors.Primary,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(16, 0),
                FontFamily = FontFamily.FontAwesome5ProLight,
                TextIcon = "\uF002",
                Size = 18
            };
            Grid.SetColumn(searchIcon, 2);
            searchIcon.SetBinding(IsVisibleProperty, "VisibilitySearchIcon");
            searchGrid.Children.Add(searchIcon);

            var clearIcon = new JIcon
            {
                Padding = new Thickness(16, 0),
                FontFamily = FontFamily.FontAwesome5ProLight,
                Size = 24,
                TextIcon = "\uF00D",
                VerticalOptions = LayoutOptions.Center,
                Color = Colors.Primary
            };
            Grid.SetColumn(clearIcon, 2);
            clearIcon.SetBinding(IsVisibleProperty, "DeleteAddressViewModel.IsVisible");
            var clearTap = new TapGestureRecognizer();
            clearTap.SetBinding(TapGestureRecognizer.CommandProperty, "DeleteAddressViewModel.Command");
            clearIcon.GestureRecognizers.Add(clearTap);
            searchGrid.Children.Add(clearIcon);

            searchFrame.Content = searchGrid;
            contentGrid.Children.Add(searchFrame);

            // Home and work addresses
            var favoriteGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Fill,
                RowSpacing = 0
            };
            favoriteGrid.SetBinding(IsVisibleProperty, "ViewKind.IsVisibleFavorite");
            Grid.SetRow(favoriteGrid, 1);
            favoriteGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            favoriteGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            favoriteGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var homeSwipeView = new SwipeView();
            Grid.SetRow(homeSwipeView, 0);

            var homeEditIcon = new JIcon
            {
                FontFamily = FontFamily.FontAwesome5ProLight,
                Size = 24,
                TextColor = Color.White,
                TextIcon = "\uF044",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var homeEditItem = new SwipeItemView
            {
                Content = new JFrame
                {
                    BackgroundColor = Color.FromHex("#009EDA"),
                    WidthRequest = 50,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Content = homeEditIcon
                }
            };
            homeEditItem.SetBinding(SwipeItemView.CommandProperty, "HomeAddressHistory.EditCommand");

            var homeRemoveIcon = new JIcon
            {
                FontFamily = FontFamily.FontAwesome5ProLight,
                Size = 24,
                Color = Color.White,
                TextIcon = "\uF2ED",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var homeRemoveItem = new SwipeItemView
            {
                Content = new JFrame
                {
                    BackgroundColor = Color.Red,
                    WidthRequest = 50,
                    HorizontalOptions = LayoutOptions.Fill,
                    VerticalOptions = LayoutOptions.Fill,
                    Content = homeRemoveIcon
                }
            };
            homeRemoveItem.SetBinding(SwipeItemView.CommandProperty, "HomeAddressHistory.RemoveCommand");

            homeSwipeView.RightItems = new SwipeItems { homeEditItem, homeRemoveItem };

            var homeGrid = new Grid { Padding = new Thickness(10) };
            homeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            homeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            homeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var homeIconFrame = new JFrame
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Shared.Business.Resources.Colors.ColorGrayLight,
                WidthRequest = 48,
                HeightRequest = 48,
                CornerRadius = 24f
            };
            Grid.SetColumn(homeIconFrame, 0);
            var homeIconTap = new TapGestureRecognizer();
            homeIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "HomeAddressHistory.AddCommand");
            homeIconFrame.GestureRecognizers.Add(homeIconTap);
            homeIconFrame.Content = new JIcon
            {
                FontFamily = FontFamily.FontAwesome5Solid,
                TextIcon = "\uF015",
                Color = Colors.Primary,
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            homeGrid.Children.Add(homeIconFrame);

            var homeTextLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 0
            };
            Grid.SetColumn(homeTextLayout, 1);
            var homeTextTap = new TapGestureRecognizer();
            homeTextTap.SetBinding(TapGestureRecognizer.CommandProperty, "HomeAddressHistory.AddCommand");
            homeTextLayout.GestureRecognizers.Add(homeTextTap);
            homeTextLayout.Children.Add(new Label
            {
                Text = Shared.Business.Resources.Strings.SearchAddressHome,
                FontAttributes = FontAttributes.Bold,
                FontSize = FontDimen.Body,
                TextColor = Color.Black
            });
            var homeAddressLabel = new Label
            {
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = FontDimen.SmallPlus,
                TextColor = Color.Black
            };
            homeAddressLabel.SetBinding(Label.TextProperty, "HomeAddressHistory.AddressDisplay");
            homeTextLayout.Children.Add(homeAddressLabel);
            homeGrid.Children.Add(homeTextLayout);

            homeSwipeView.Content = homeGrid;
            favoriteGrid.Children.Add(homeSwipeView);

            var divider = new HDivider { Color = Shared.Business.Resources.Colors.ColorGrayLight };
            Grid.SetRow(divider, 1);
            favoriteGrid.Children.Add(divider);

            var workSwipeView = new SwipeView();
            Grid.SetRow(workSwipeView, 2);

            var workEditGrid = new Grid
            {
                BackgroundColor = Color.FromHex("#009EDA"),
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            workEditGrid.Children.Add(new JIcon
            {
                FontFamily = FontFamily.FontAwesome5ProLight,
                Size = 24,
                TextColor = Color.White,
                TextIcon = "\uF044",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });
            var workEditItem = new SwipeItemView { Content = workEditGrid };
            workEditItem.SetBinding(SwipeItemView.CommandProperty, "WorkAddressHistory.EditCommand");

            var workRemoveGrid = new Grid
            {
                BackgroundColor = Color.Red,
                WidthRequest = 50,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill
            };
            workRemoveGrid.Children.Add(new JIcon
            {
                FontFamily = FontFamily.FontAwesome5ProLight,
                Size = 24,
                Color = Color.White,
                TextIcon = "\uF2ED",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });
            var workRemoveItem = new SwipeItemView { Content = workRemoveGrid };
            workRemoveItem.SetBinding(SwipeItemView.CommandProperty, "WorkAddressHistory.RemoveCommand");

            workSwipeView.RightItems = new SwipeItems { workEditItem, workRemoveItem };

            var workGrid = new Grid { Padding = new Thickness(10) };
            workGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            workGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            workGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

            var workIconFrame = new JFrame
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Shared.Business.Resources.Colors.ColorGrayLight,
                WidthRequest = 48,
                HeightRequest = 48,
                CornerRadius = 24f
            };
            Grid.SetColumn(workIconFrame, 0);
            var workIconTap = new TapGestureRecognizer();
            workIconTap.SetBinding(TapGestureRecognizer.CommandProperty, "WorkAddressHistory.AddCommand");
            workIconFrame.GestureRecognizers.Add(workIconTap);
            workIconFrame.Content = new JIcon
            {
                FontFamily = FontFamily.FontAwesome5Solid,
                TextIcon = "\uF1AD",
                Color = Colors.Primary,
                FontSize = 20,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            workGrid.Children.Add(workIconFrame);

            var workTextLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 0
            };
            Grid.SetColumn(workTextLayout, 1);
            var workTextTap = new TapGestureRecognizer();
            workTextTap.SetBinding(TapGestureRecognizer.CommandProperty, "WorkAddressHistory.AddCommand");
            workTextLayout.GestureRecognizers.Add(workTextTap);
            workTextLayout.Children.Add(new Label
            {
                Text = Shared.Business.Resources.Strings.SearchAddressWorking,
                FontAttributes = FontAttributes.Bold,
                FontSize = FontDimen.Body,
                TextColor = Color.Black
            });
            var workAddressLabel = new Label
            {
                MaxLines = 1,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = FontDimen.Small,
                TextColor = Color.Black
            };
            workAddressLabel.SetBinding(Label.TextProperty, "WorkAddressHistory.AddressDisplay");
            workTextLayout.Children.Add(workAddressLabel);
            workGrid.Children.Add(workTextLayout);

            workSwipeView.Content = workGrid;
            favoriteGrid.Children.Add(workSwipeView);

            contentGrid.Children.Add(favoriteGrid);

            // Search results
            var resultGrid = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(resultGrid, 2);
            resultGrid.SetBinding(IsVisibleProperty, "VisibilityListView");
            var resultLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            var resultListView = new SfListView
            {
                AutoFitMode = AutoFitMode.Height,
                SelectionBackgroundColor = Colors.Primary,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Single,
                ItemTemplate = new DataTemplate(CreateAddressTemplate)
            };
            resultListView.SetBinding(SfListView.ItemsSourceProperty, "AddressDatas");
            resultListView.SetBinding(SfListView.TapCommandProperty, "ItemTapCommand");
            resultLayout.Children.Add(resultListView);
            resultGrid.Children.Add(resultLayout);
            contentGrid.Children.Add(resultGrid);

            // History and nearby addresses
            var historyScrollView = new ScrollView();
            historyScrollView.SetBinding(IsVisibleProperty, "VisibleHistoryAndNearBy");
            Grid.SetRow(historyScrollView, 2);

            var historyGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                BackgroundColor = Color.White
            };
            historyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            historyGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var historyListView = new SfListView
            {
                AllowSwiping = true,
                ItemSize = 60,
                SelectionBackgroundColor = Colors.Primary,
                RightSwipeTemplate = new DataTemplate(CreateHistorySwipeTemplate),
                ItemTemplate = new DataTemplate(CreateHistoryTemplate)
            };
            Grid.SetRow(historyListView, 0);
            historyListView.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            historyListView.SetBinding(HeightRequestProperty, "HeightHistoryList");
            historyListView.SetBinding(SfListView.ItemsSourceProperty, "AddressHistoryPriority");
            historyListView.SetBinding(SfListView.TapCommandProperty, "TapHistoryAndNearByCommand");
            historyGrid.Children.Add(historyListView);

            var nearByListView = new SfListView
            {
                SelectionBackgroundColor = Colors.Primary,
                ItemSize = 60,
                ItemTemplate = new DataTemplate(CreateNearByTemplate)
            };
            Grid.SetRow(nearByListView, 1);
            nearByListView.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(0));
            nearByListView.SetBinding(SfListView.ItemsSourceProperty, "AddressNearBy");
            nearByListView.SetBinding(HeightRequestProperty, "HeightNearByList");
            nearByListView.SetBinding(SfListView.TapCommandProperty, "TapHistoryAndNearByCommand");
            historyGrid.Children.Add(nearByListView);

            historyScrollView.Content = historyGrid;
            contentGrid.Children.Add(historyScrollView);

            rootGrid.Children.Add(contentGrid);
            Content = rootGrid;
        }
    }
}
