namespace Shared.Core.Model
{
    /// <summary>An app installed on the phone.</summary>
    public class ApplicationInformation
    {
        public string Label { get; set; }
        public string PackageName { get; set; }
    }
}
