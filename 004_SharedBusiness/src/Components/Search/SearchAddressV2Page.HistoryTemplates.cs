/*
 * Builds in code the rows for a list of saved places. A DataTemplate factory lays out a history
 * icon beside a bold name and a smaller address, with a divider under them, and binds the labels
 * to each row item's Name and FormatAddress. The history row calls CreateContent on that template
 * once. So it returns one built view, not a template. The swipe strip lines up two coloured icon
 * tiles. Each tile has a tap recognizer whose command is resolved from MyPageName's BindingContext
 * and whose parameter is the row item.
 */
using Shared.Business.Resources;
using Shared.Core.Widget;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Search
{
  public partial class SearchAddressV2Page : LfContentPage
  {
    private DataTemplate CreateAddressItemTemplate()
    {
      // The lambda runs for each row the list creates, so every row gets its own views, and the
      // "Name" and "FormatAddress" bindings resolve against that row's item.
      return new DataTemplate(() =>
      {
        var icon = new JIcon
        {
          Margin = new Thickness(8, 0, 0, 0),
          FontFamily = Shared.Core.Resources.FontFamily.FontAwesome5ProLight,
          Size = 20,
          TextIcon = "\uF1DA",
          VerticalOptions = LayoutOptions.Center
        };
        // The column is set before the grid exists; the attached value is kept on the icon and
        // applies once it is added at the Children.Add calls below.
        Grid.SetColumn(icon, 0);

        var nameLabel = new Label
        {
          FontAttributes = FontAttributes.Bold,
          FontSize = 16,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalOptions = LayoutOptions.CenterAndExpand,
          MaxLines = 1,
          LineBreakMode = LineBreakMode.TailTruncation,
          TextColor = Colors.TextColorDark
        };
        nameLabel.SetBinding(Label.TextProperty, "Name");

        var addressLabel = new Label
        {
          FontSize = 12,
          MaxLines = 1,
          LineBreakMode = LineBreakMode.TailTruncation,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalOptions = LayoutOptions.CenterAndExpand,
          TextColor = Colors.TextColorDark
        };
        addressLabel.SetBinding(Label.TextProperty, "FormatAddress");

        var textStack = new StackLayout
        {
          Margin = new Thickness(8, 0, 0, 0),
          Padding = new Thickness(0, 5),
          Spacing = 0
        };
        Grid.SetColumn(textStack, 1);
        textStack.Children.Add(nameLabel);
        textStack.Children.Add(addressLabel);

        var grid = new Grid
        {
          RowSpacing = 0,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalOptions = LayoutOptions.FillAndExpand
        };
        // The icon's Auto column takes only the icon's width and the text's Star column takes the
        // rest, so long text is cut off with an ellipsis (TailTruncation) instead of widening the
        // row.
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
        grid.Children.Add(icon);
        grid.Children.Add(textStack);

        // The divider is inset 20 from the left, so it starts past the icon's 8 margin rather than
        // at the row's edge.
        var divider = new HDivider
        {
          Color = Color.LightGray,
          Margin = new Thickness(20, 0, 0, 0),
          HorizontalOptions = LayoutOptions.FillAndExpand
        };

        var root = new StackLayout
        {
          Spacing = 0,
          HorizontalOptions = LayoutOptions.FillAndExpand,
          VerticalOptions = LayoutOptions.FillAndExpand
        };
        root.Children.Add(grid);
        root.Children.Add(divider);
        return root;
      });
    }

    /// <summary>A row of the saved places: history icon, name and address.</summary>
    private object CreateHistoryTemplate() => CreateAddressItemTemplate().CreateContent();

    /// <summary>A saved place's swipe actions: star it (first in the list) and remove it.</summary>
    private object CreateHistorySwipeTemplate()
    {
      return new StackLayout
      {
        Orientation = StackOrientation.Horizontal,
        Spacing = 0,
        Children = { CreateSwipeAction("\uF005", "TapStarCommand", Colors.ColorYellowMain), CreateSwipeAction("\uF2ED", "TapRemoveCommand", Color.Red) }
      };
    }

    /// <summary>
    /// The command name becomes a binding path, for example "TapStarCommand" gives
    /// "BindingContext.TapStarCommand" resolved on MyPageName.
    /// </summary>
    private View CreateSwipeAction(string icon, string command, Color color)
    {
      var action = new JFrame
      {
        BackgroundColor = color,
        WidthRequest = 50,
        Content = new JIcon
        {
          FontFamily = Shared.Core.Resources.FontFamily.FontAwesome5ProLight,
          Size = 24,
          Color = Color.White,
          TextIcon = icon,
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center
        }
      };
      // The row's item is the parameter; the command is the page view model's.
      var tap = new TapGestureRecognizer();
      tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + command, source: MyPageName));
      // A "." path binds the whole binding context the tile inherits from the row, not a single
      // property of it.
      tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
      action.GestureRecognizers.Add(tap);
      return action;
    }
  }
}
