using System.Collections.Generic;
using System.Linq;
using Shared.Business.Components.LoadApp;
using Shared.Core.Interface;
using Shared.Core.MVVM;
using Xamarin.Forms;

namespace TordeNex
{
    /// <summary>
    /// The Forms application: starts on the load screen, and hands the activity's results and
    /// permission answers on to the view model of the page in front.
    /// </summary>
    public class App : Application, IActivityResultAndroid, IPermissionsResultAndroid
    {
        public App()
        {
            MainPage = new NavigationPage(new LoadScreenPage());
        }

        private object CurrentViewModel
        {
            get
            {
                var page = MainPage?.Navigation.ModalStack.LastOrDefault() ?? MainPage;
                while (page is NavigationPage navigation) page = navigation.CurrentPage;
                return page?.BindingContext;
            }
        }

        public void OnActivityResult(int requestCode, int resultCode, Dictionary<string, object> data = null)
        {
            (CurrentViewModel as BaseViewModel)?.OnActivityResult(requestCode, resultCode, data);
        }

        public void OnPermissionsResult(int requestCode, string[] permissions, int[] grantResults)
        {
            (CurrentViewModel as IPermissionsResultAndroid)?.OnPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
