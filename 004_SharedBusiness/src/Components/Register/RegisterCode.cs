namespace Shared.Business.Components.Register
{
    /// <summary>The outcome of a sign-in or sign-up call (the reply's Code).</summary>
    public enum RegisterCode
    {
        Success = 0,
        NotSignup = 1,
        InvalidPhone = 2,
        NotRequestVoiceOtp = 3,
        /// <summary>No reply, or the call failed.</summary>
        Error = 255
    }
}
