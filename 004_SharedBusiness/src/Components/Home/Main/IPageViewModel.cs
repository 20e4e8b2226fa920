namespace Shared.Business.Components.Home.Main
{
    /// <summary>
    /// The page that hosts the booking fragments; its next-fragment strategy picks what it shows
    /// next. Only the member the repo's strategies read is declared here; the booking job adds the
    /// rest (ShowView ...).
    /// </summary>
    public interface IPageViewModel
    {
        NextFragment NextFragment { get; }
    }
}
