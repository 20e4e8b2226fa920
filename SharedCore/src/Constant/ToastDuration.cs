namespace Shared.Core.Constant
{
    /// <summary>How long a toast stays, in milliseconds.</summary>
    public enum ToastDuration
    {
        VeryShort = 1000,
        Short = 2000,
        Long = 3500,
        LONG = Long
    }
}
