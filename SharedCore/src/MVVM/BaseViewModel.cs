using System.Collections.Generic;

namespace Shared.Core.MVVM
{
    /// <summary>
    /// A page's view model. LfContentPage calls OnCreateView when the page first appears,
    /// OnAppearView when it appears again, OnAfterAppearing after each of those, OnDisappearView
    /// when it goes, OnDestroy when it leaves the app's pages; App hands activity results on to
    /// the current page's view model.
    /// </summary>
    public abstract class BaseViewModel : BindableBase
    {
        public virtual void OnCreateView()
        {
        }

        public virtual void OnAppearView()
        {
        }

        public virtual void OnAfterAppearing()
        {
        }

        public virtual void OnDisappearView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Dictionary<string, object> data = null)
        {
        }
    }
}
