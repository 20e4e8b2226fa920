namespace Shared.Core.Droid
{
    /// <summary>
    /// The resource ids of this library (what Android's build generates from its Resources folder):
    /// the tab bar and toolbar layouts Forms uses and the notification icon.
    /// </summary>
    public partial class Resource
    {
        public partial class Drawable
        {
            public static int ic_notify = 0x7f080001;
        }

        public partial class Layout
        {
            public static int Tabbar = 0x7f0b0001;
            public static int Toolbar = 0x7f0b0002;
        }
    }
}
