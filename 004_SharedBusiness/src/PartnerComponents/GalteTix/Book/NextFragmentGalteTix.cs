using Shared.Business.Components.Home.Main;

namespace Shared.Business.PartnerComponents.GalteTix.Book
{
    /// <summary>
    /// The plainest form of the GalteTix booking strategy: it keeps every step of the shared one.
    /// </summary>
    public class NextFragmentGalteTix : NextFragment
    {
        public NextFragmentGalteTix(IPageViewModel pageViewModel) : base(pageViewModel)
        {
        }
    }
}
