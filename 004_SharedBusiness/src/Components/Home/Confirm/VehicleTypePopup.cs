/*
 * Builds the vehicle-type picker entirely in code: the popup's view model gets the param, and the
 * title and the row list bind to its Title and DataSet. CreateRow builds one row per item, and
 * each row's tap sends that item to the view model's ListViewTapCommand. A tap on the background
 * grid runs OutSideCommand. Dismiss closes the popup through the base class's DismissAsync.
 */
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Home.Confirm
{
    /// <summary>
    /// The vehicle-type picker: the route's types, each with its estimate, original price, distance,
    /// suggested code and description once the trip is priced. A tap picks one; a tap outside closes.
    /// </summary>
    public class VehicleTypePopup : LfPopupPage
    {
        public VehicleTypePopup(VehicleTypeParam param)
        {
            var viewModel = new VehicleTypeViewModel { VehicleTypeParam = param };
            BindingContext = viewModel;
            var title = new Label { FontAttributes = FontAttributes.Bold, Margin = new Thickness(0, 0, 0, 8) };
            title.SetBinding(Label.TextProperty, nameof(VehicleTypeViewModel.Title));
            var list = new StackLayout { Spacing = 8 };
            // The template closure captures viewModel, so every row's tap goes to the popup's
            // command while the row itself binds to its own item.
            BindableLayout.SetItemTemplate(list, new DataTemplate(() => CreateRow(viewModel)));
            list.SetBinding(BindableLayout.ItemsSourceProperty, nameof(VehicleTypeViewModel.DataSet));
            var background = new Grid
            {
                Children =
                {
                    new JFrame
                    {
                        BackgroundColor = Color.White,
                        Padding = 16,
                        Margin = 24,
                        VerticalOptions = LayoutOptions.Center,
                        Content = new StackLayout { Children = { title, list } }
                    }
                }
            };
            var outside = new TapGestureRecognizer();
            // This is bound, not assigned, so the command is read from the page's BindingContext,
            // the view model set above.
            outside.SetBinding(TapGestureRecognizer.CommandProperty, nameof(VehicleTypeViewModel.OutSideCommand));
            background.GestureRecognizers.Add(outside);
            Content = background;
        }

        public static void Dismiss()
        {
            DismissAsync();
        }

        private static View CreateRow(VehicleTypeViewModel viewModel)
        {
            // A label of the given font size (14 by default) whose Text binds to a path on the
            // row's item.
            Label Text(string path, double size = 14)
            {
                var label = new Label { FontSize = size };
                label.SetBinding(Label.TextProperty, path);
                return label;
            }

            var estimate = Text("PriceEstimate.Text");
            // The estimate's visibility follows the nested PriceEstimate.IsVisible, so an unpriced
            // type hides it.
            estimate.SetBinding(IsVisibleProperty, "PriceEstimate.IsVisible");
            var origin = Text(nameof(VehicleTypeModel.OriginPrice), 12);
            // The original price is struck through and shows only while ShowOriginPrice is true.
            origin.TextDecorations = TextDecorations.Strikethrough;
            origin.SetBinding(IsVisibleProperty, nameof(VehicleTypeModel.ShowOriginPrice));
            var row = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    Text(nameof(VehicleTypeModel.VehicleName), 16), estimate, origin, Text(nameof(VehicleTypeModel.Distance), 12),
                    Text(nameof(VehicleTypeModel.PromotionCode), 12), Text(nameof(VehicleTypeModel.Description), 12)
                }
            };
            var tap = new TapGestureRecognizer { Command = viewModel.ListViewTapCommand };
            // The "." path binds the parameter to the row's BindingContext, so the command
            // receives the tapped VehicleTypeModel itself.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            row.GestureRecognizers.Add(tap);
            return row;
        }
    }
}
