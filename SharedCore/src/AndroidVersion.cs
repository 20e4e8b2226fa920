namespace Shared.Core
{
    /// <summary>
    /// Which Android release the phone runs and which one the app targets. The Android side sets both
    /// API levels at start (Shared.Core.Droid.BaseApplication); elsewhere they stay 0 and every check is
    /// false.
    /// </summary>
    public static class AndroidVersion
    {
        public static int SdkInt { get; set; }

        public static int TargetSdkInt { get; set; }

        public static bool Kitkat => SdkInt >= 19;
        public static bool Lollipop => SdkInt >= 21;
        public static bool LollipopMr1 => SdkInt >= 22;
        public static bool Marshmallow => SdkInt >= 23;
        public static bool Oreo => SdkInt >= 26;
        public static bool OreoMr1 => SdkInt >= 27;
        public static bool Pie => SdkInt >= 28;
        public static bool Q => SdkInt >= 29;
        public static bool R => SdkInt >= 30;

        public static bool TargetQ => TargetSdkInt >= 29;
        public static bool TargetR => TargetSdkInt >= 30;
    }
}
