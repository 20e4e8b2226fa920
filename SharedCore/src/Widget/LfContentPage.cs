using Shared.Core.MVVM;
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>
    /// Base of the app's pages: drives the view model's lifecycle from the page's appearing and
    /// disappearing.
    /// </summary>
    public class LfContentPage : ContentPage
    {
        private bool _isCreated;

        public BaseViewModel ViewModel => BindingContext as BaseViewModel;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (_isCreated)
            {
                ViewModel?.OnAppearView();
            }
            else
            {
                _isCreated = true;
                OnCreateView();
            }
            ViewModel?.OnAfterAppearing();
        }

        /// <summary>The first appearing: the view model's OnCreateView.</summary>
        public virtual void OnCreateView()
        {
            ViewModel?.OnCreateView();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent == null) ViewModel?.OnDestroy();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.OnDisappearView();
        }
    }
}
