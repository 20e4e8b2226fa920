/*
 * Records the measured heights of a header and a footer, and forwards both to the bound view
 * model's SizeChanged once each is nonzero. Each size-changed handler stores its own height and
 * then re-checks through OnChange.
 */
using Shared.Business.Components.Home.Main;
using Shared.Core.Extender;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;
using Shared.Core.Resources;
using Xamarin.Essentials;
using Shared.Business.Resources;
using Shared.Core;

namespace Shared.Business.Components.Branch.OldUI.Confirm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmFragmentOldUi : MainGrid
    {
        private readonly ConfirmFragmentOldUiViewModel _viewModel;

        public ConfirmFragmentOldUi()
        {
            InitializeComponent();
           
            // This runs after InitializeComponent, so any BindingContext assigned in XAML is
            // already in place.
            _viewModel = BindingContext.CastObject<ConfirmFragmentOldUiViewModel>();
        }

        /// <summary>
        /// Both heights stay 0 until their view's SizeChanged handler runs.
        /// </summary>
        private double _top;
        private double _bottom;

        private void Footer_OnSizeChanged(object sender, EventArgs e)
        {
           var view = sender.CastObject<View>();
           if(view==null)return;
           _bottom = view.Height;

           OnChange();
        }

        private void Header_OnSizeChanged(object sender, EventArgs e)
        {
            var view = sender.CastObject<View>();
            if(view==null)return;
            _top = view.Height;

            OnChange();
        }

        private void OnChange()
        {
            // For example, if the header reports 60 before the footer is measured, nothing is
            // sent; when the footer later reports 80, SizeChanged(60, 80) is called.
            if(_top!=0 && _bottom !=0){
                _viewModel.SizeChanged(_top,_bottom);
            }
        }
    }
}
