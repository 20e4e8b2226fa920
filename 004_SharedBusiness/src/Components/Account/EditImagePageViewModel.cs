/*
 * Holds one image string passed in at construction, exposed as a settable property for a page to
 * bind to.
 */
using Shared.Business.Base;
using Shared.Business.Utilities;
using Xamarin.Forms;
using Shared.Connect.Http;
using Shared.Core.Resources;
using Shared.Core.Utilities;

namespace Shared.Business.Components.Account
{
    public class EditImagePageViewModel : BaseViewModel
    {
        public EditImagePageViewModel(string image)
        {
            Image = image;
        }

        public string Image { get; set; }
    }
}
