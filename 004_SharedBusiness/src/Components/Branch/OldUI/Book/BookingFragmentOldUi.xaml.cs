/*
 * Code-behind for an old-UI booking grid that records its header and footer heights as each
 * reports a size change. Once both heights are non-zero, it passes them to the booking view model,
 * which is taken from BindingContext right after InitializeComponent.
 */
using FFImageLoading.Cache;
using Shared.Business.Components.Home.Book;
using Shared.Business.Components.Home.Main;
using Shared.Core.Extender;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Branch.OldUI.Book
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingFragmentOldUi : MainGrid
    {
        private readonly BookingFragmentViewModel _viewModel;
        /// <summary>
        /// Last reported header and footer heights, both zero until their first size change.
        /// </summary>
        private double _top;
        private double _bottom;
        
        public BookingFragmentOldUi()
        {
            InitializeComponent();
            _viewModel = BindingContext.CastObject<BookingFragmentViewModel>();
        }
        
        private void Footer_OnSizeChanged(object sender, System.EventArgs e)
        {
            var view = sender.CastObject<View>();
            if (view == null)
                return;
            _bottom = view.Height;

            OnChange();
        }

        private void Header_OnSizeChanged(object sender, System.EventArgs e)
        {
            var view = sender.CastObject<View>();
            if (view == null)
                return;
            _top = view.Height;

            OnChange();
        }
        
        private void OnChange()
        {
            // Waits until both heights are known: a header height of 60 arriving before any footer
            // height sends nothing, and the later footer event sends both values.
            if (_top != 0 && _bottom != 0)
            {
                _viewModel.SizeChanged(_top, _bottom, BookingFragmentNavigationType.Load);
            }
        }
    }
}
