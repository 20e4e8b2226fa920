using Xamarin.Forms;

namespace Shared.Business.Components.Home.Main
{
    /// <summary>
    /// The page that hosts the booking fragments; its next-fragment strategy picks what it shows
    /// next, and ShowView puts a fragment in front.
    /// </summary>
    public interface IPageViewModel
    {
        NextFragment NextFragment { get; }

        void ShowView(View view, object param);
    }
}
