namespace Shared.Business.Components
{
    /// <summary>One onboarding slide: its title and its image.</summary>
    public class OverviewItem
    {
        public string Title { get; set; }

        public string ImageUrl { get; set; }
    }
}
