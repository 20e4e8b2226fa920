using System.Collections.Generic;

namespace Shared.Core.MVVM
{
    /// <summary>
    /// A page's view model. LfContentPage calls OnCreateView when the page first appears,
    /// OnAppearView when it appears again, OnDisappearView when it goes; App hands activity
    /// results on to the current page's view model.
    /// </summary>
    public abstract class BaseViewModel : BindableBase
    {
        public virtual void OnCreateView()
        {
        }

        public virtual void OnAppearView()
        {
        }

        public virtual void OnDisappearView()
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Dictionary<string, object> data = null)
        {
        }
    }
}
