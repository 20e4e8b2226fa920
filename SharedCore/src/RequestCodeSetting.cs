namespace Shared.Core
{
    /// <summary>Request codes of the screens the app starts for a result, kept apart from the small
    /// numbers (2, 3, 5-9, 15) used for the settings screens.</summary>
    public static class RequestCodeSetting
    {
        public const int SmsOtp = 100;
        public const int VoiceRecognizer = 101;
    }
}
