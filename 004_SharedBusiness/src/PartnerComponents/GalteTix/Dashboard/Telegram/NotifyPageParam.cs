namespace Shared.Business.PartnerComponents.GalteTix.Dashboard.Telegram
{
    /// <summary>What a notify page or popup shows: a title, a text and an icon glyph.</summary>
    public class NotifyPageParam
    {
        public string Title { get; set; }

        public string Content { get; set; }

        public string Icon { get; set; }
    }
}
