/*
 * Reports this confirmation grid's measured height to its view model, tagging only the first size
 * change with the navigation type passed to the constructor; later changes carry None.
 */
using System;
using Shared.Business.Components.Home.Main;
using Shared.Core.Extender;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Home.Book
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingConfirmFragment : MainGrid
    {
        private BookingFragmentNavigationType _fragmentNavigationType;

        public BookingConfirmFragment(BookingFragmentNavigationType navigationType)
        {
            InitializeComponent();
            _fragmentNavigationType = navigationType;
        }

        private void VisualElement_OnSizeChanged(object sender, EventArgs e)
        {
            var visualElement = sender.CastObject<View>();
            if (visualElement != null)
            {
                // Adds 10 to the view's height, so a height of 200 is reported as 210.
                base.BindingContext.CastObject<BookingConfirmFragmentViewModel>()
                    .SizeChanged(0, visualElement.Height + 10, _fragmentNavigationType);
            }

            // Runs even when the sender is not a View.
            _fragmentNavigationType = BookingFragmentNavigationType.None;
        }
    }
}
