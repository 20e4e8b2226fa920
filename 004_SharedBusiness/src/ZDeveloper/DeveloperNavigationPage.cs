/*
 * Wraps a DeveloperPage, created with a null argument, as the root of a navigation stack; the
 * paired view model adds nothing to BaseViewModel.
 */
using Shared.Business.Base;
using Xamarin.Forms;

namespace Shared.Business.ZDeveloper
{
    public class DeveloperNavigationPage : NavigationPage
    {
        public DeveloperNavigationPage() : base(new DeveloperPage(null))
        {
        }
    }

    public class DeveloperNavigationPageViewModel : BaseViewModel
    {
        public DeveloperNavigationPageViewModel()
        {
        }
    }
}
