// Stand-in for the phone API (Mono.Android, not available here): Android.Views, Android.Views.InputMethods,
// Android.Widget and Android.Webkit. Views hold their state; nothing is drawn on a real screen.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    public enum KeyEventActions
    {
        Down = 0,
        Up = 1
    }

    public enum Keycode
    {
        Back = 4,
        Enter = 66,
        Del = 67
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public class View : Java.Lang.Object
    {
        private sealed class WindowBinder : Java.Lang.Object, IBinder
        {
        }

        private Bitmap _drawingCache;

        public View(Context context) => Context = context;

        public Context Context { get; }
        public ViewStates Visibility { get; set; }
        /// <summary>
        /// Settable here; on Android the size comes from layout and has no setters.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
        public bool NestedScrollingEnabled { get; set; } = true;
        /// <summary>
        /// Never null here, while Android gives null for a view that is not attached to a window.
        /// </summary>
        public IBinder WindowToken { get; } = new WindowBinder();

        public bool DrawingCacheEnabled
        {
            get => _drawingCache != null;
            // Enabling makes a blank bitmap of the size at that moment, at least 1 by 1, which
            // GetDrawingCache returns while ignoring autoScale; Android draws the view into its
            // cache.
            set => _drawingCache = value ? Bitmap.CreateBitmap(Math.Max(Width, 1), Math.Max(Height, 1), Bitmap.Config.Argb8888) : null;
        }

        public Bitmap GetDrawingCache(bool autoScale) => _drawingCache;

        public virtual bool DispatchKeyEvent(KeyEvent e) => false;

        /// <summary>
        /// Draws at once, into a fresh canvas that is thrown away afterwards, where Android only
        /// schedules a later draw.
        /// </summary>
        public void Invalidate() => OnDraw(new Canvas(Bitmap.CreateBitmap(Math.Max(Width, 1), Math.Max(Height, 1), Bitmap.Config.Argb8888)));

        protected virtual void OnDraw(Canvas canvas)
        {
        }
    }

    [Flags]
    public enum SoftInput
    {
        StateAlwaysHidden = 0x03,
        AdjustPan = 0x20
    }

    [Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 0x00000080,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    public class Window : Java.Lang.Object
    {
        internal Window(Activity activity) =>
            DecorView = new View(activity) { Width = AndroidDevice.ScreenWidth, Height = AndroidDevice.ScreenHeight };

        public View DecorView { get; }
        public SoftInput SoftInputMode { get; private set; }
        public WindowManagerFlags Flags { get; private set; }
        public Color StatusBarColor { get; private set; }

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;
        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }

    public sealed class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new InputMethodManager();

        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => windowToken != null;
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; } = string.Empty;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class ImageView : Android.Views.View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }

        public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) => Drawable = drawable;
    }
}

namespace Android.Webkit
{
    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    /// <summary>A web view: loading a URL only records it and tells the client the page finished.</summary>
    public class WebView : Android.Views.View
    {
        public WebView(Context context) : base(context)
        {
        }

        public string Url { get; private set; }
        public WebViewClient Client { get; private set; }

        public void SetWebViewClient(WebViewClient client) => Client = client;

        public void LoadUrl(string url)
        {
            Url = url;
            Client?.OnPageFinished(this, url);
        }
    }
}
