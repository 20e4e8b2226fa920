namespace Shared.Business.Storage.Preference
{
    /// <summary>The version of the Shared.Business library the app last ran with.</summary>
    public class PreferenceVersionApp
    {
        public int LibVersion { get; set; }
    }
}
