/*
 * Code-behind that passes its booking parameter to the bound view model and reports a resized
 * view's height back to it.
 */
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Main;
using Shared.Core.Extender;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.PartnerComponents.CynoVan.Book
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingConfirmOfXt
    {
        public BookingConfirmOfXt(BookingFragmentParam param)
        {
            InitializeComponent();

            BindingContext.CastObject<BookingConfirmOfXtViewModel>().UpdateParam(param);
        }

        /// <summary>The header's height keeps the map clear.</summary>
        private void OnSizeChanged(object sender, System.EventArgs e)
        {
            // Senders that are not a View are ignored; the height goes out with zero as the second
            // value and the Load navigation type.
            if (sender is View view) BindingContext.CastObject<BookingConfirmOfXtViewModel>().SizeChanged(view.Height, 0, BookingFragmentNavigationType.Load);
        }
    }
}
