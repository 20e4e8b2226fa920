namespace Shared.Business.Storage.Preference
{
    /// <summary>The window (seconds since 1970) in which a sign-in code sent by SMS may be typed.</summary>
    public class SharedTimeWaitSms
    {
        public long StartTime { get; set; }
        public long EndTime { get; set; }
    }
}
