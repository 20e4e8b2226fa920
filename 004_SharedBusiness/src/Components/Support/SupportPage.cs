/*
 * Builds the support page in code, with a SupportViewModel as its binding context. A label shows
 * the view model's Message, and a bindable StackLayout draws one tappable title label for each
 * item of DataSet.
 */
using Shared.Business.Resources;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Support
{
    /// <summary>The customer support topics (SupportViewModel); a tap opens the topic's help page.</summary>
    public class SupportPage : LfContentPage
    {
        public SupportPage()
        {
            Title = Strings.SSupport;
            var viewModel = new SupportViewModel();
            BindingContext = viewModel;
            var message = new Label { Padding = 10 };
            message.SetBinding(Label.TextProperty, nameof(SupportViewModel.Message));
            var topics = new StackLayout();
            BindableLayout.SetItemTemplate(topics, new DataTemplate(() =>
            {
                var title = new Label { Padding = 10 };
                title.SetBinding(Label.TextProperty, nameof(HelperNewItem.Title));
                // The command comes from the captured viewModel rather than a binding, because
                // each row's binding context is its own item. The "." path then passes that item
                // itself as the tap's parameter.
                var tap = new TapGestureRecognizer { Command = viewModel.ListViewTapCommand };
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                title.GestureRecognizers.Add(tap);
                return title;
            }));
            topics.SetBinding(BindableLayout.ItemsSourceProperty, nameof(SupportViewModel.DataSet));
            Content = new ScrollView { Content = new StackLayout { Children = { message, topics } } };
        }
    }
}
