/*
 * A Xamarin.Forms view whose size-change handler passes the resized view's height, plus 10, to the
 * bound view model as a Load navigation.
 */
using System;
using Shared.Business.Components.Home.Main;
using Shared.Core.Extender;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Home.Book
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class BookingNowFragment : MainGrid
    {
        public BookingNowFragment()
        {
            InitializeComponent();
        }

        private void VisualElement_OnSizeChanged(object sender, EventArgs e)
        {
            var view = sender.CastObject<View>();
            // Events from a sender that does not cast to View are ignored.
            if (view != null)
            {
                // For example, a height of 120 is reported as 130.
                this.BindingContext.CastObject<BookingNowFragmentViewModel>().SizeChanged(0, view.Height + 10,
                    BookingFragmentNavigationType.Load);
            }
        }
    }
}
