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
                return;
            }
            _isCreated = true;
            ViewModel?.OnCreateView();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.OnDisappearView();
        }
    }
}
