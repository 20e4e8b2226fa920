/*
 * Builds the visual row for an address list item. A pin icon sits beside a stacked name and
 * address, with a grey divider below. Both creator methods run the same DataTemplate factory and
 * instantiate it once, so every call returns a new, independent view tree. The labels bind to Name
 * and FormattedAddress on whatever BindingContext the row later receives.
 */
using Newtonsoft.Json;
using Shared.Business.Resources;
using Shared.Core;
using Shared.Core.Extender;
using Shared.Core.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Search
{
	public partial class SearchAddressV2Page : LfContentPage
	{
		private DataTemplate LoadDataTemplate()
		{
			// The lambda runs each time content is created, so rows never share controls.
			return new DataTemplate(() =>
			{
				// The Auto column shrinks to the icon's width and the star column takes the rest,
				// so long text is truncated instead of squeezing the icon.
				Grid grid = new Grid()
				{
					RowSpacing = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(0, GridUnitType.Auto) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
					},
				};

				Shared.Core.Widget.JIcon iconLocation = new Shared.Core.Widget.JIcon()
				{
					Margin = new Thickness(8, 0, 0, 0),
					FontFamily = Shared.Core.Resources.FontFamily.FontAwesome5ProLight,
					Size = 24,
					TextIcon = "\uF3C5",
					VerticalOptions = LayoutOptions.Center,
				};
				// Arguments are column then row, placing the icon at column 0, row 0.
				grid.Children.Add(iconLocation, 0, 0);

				// Each label is capped to one line with tail truncation, keeping every row the
				// same height.
				StackLayout stackContent = new StackLayout
				{
					Margin = new Thickness(8, 0, 0, 0),
					Padding = new Thickness(0, 5),
					Spacing = 0,
					Children =
					{
						new Label() { FontAttributes = FontAttributes.Bold, FontSize = 16, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, MaxLines = 1, LineBreakMode = LineBreakMode.TailTruncation, }.Apply(t=>t.SetBinding(Label.TextProperty, new Binding("Name")) ).Apply(t=>t.TextColor = Colors.TextColorDark),
						new Label() { FontSize = 12, MaxLines = 1, LineBreakMode = LineBreakMode.TailTruncation, }.Apply(t=>t.SetBinding(Label.TextProperty, new Binding("FormattedAddress")) ).Apply(t=>t.HorizontalOptions = LayoutOptions.FillAndExpand).Apply(t=>t.VerticalOptions = LayoutOptions.CenterAndExpand).Apply(t=>t.TextColor = Colors.TextColorDark),
					}
				};
				grid.Children.Add(stackContent, 1, 0);

				// The divider is inset 20 from the left, so it starts past the icon edge.
				var stack = new StackLayout
				{
					Spacing = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Children =
					{
						grid,
						new Shared.Core.Widget.HDivider(){ Color = Color.LightGray, Margin = new Thickness(20, 0, 0, 0), HorizontalOptions = LayoutOptions.FillAndExpand },
					}
				};
				return stack;
			});
		}

		/// <summary>A row of the search results: pin icon, name and address.</summary>
		private object CreateAddressTemplate() => LoadDataTemplate().CreateContent();

		/// <summary>A row of the nearby places: pin icon, name and address.</summary>
		private object CreateNearByTemplate() => LoadDataTemplate().CreateContent();
	}
}
