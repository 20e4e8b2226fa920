/*
 * Lets a BackspaceListenerEntry notice Delete presses on an empty field, where the text box itself
 * has nothing to delete, by hooking key dispatch in its Android renderer.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Shared.Core.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BackspaceListenerEntry), typeof(Shared.Core.Droid.CustomRerender.BackspaceListenerEntryRenderer))]

namespace Shared.Core.Droid.CustomRerender
{
    public class BackspaceListenerEntryRenderer : JEntryRendered
    {
        public BackspaceListenerEntryRenderer(Context context) : base(context)
        {
        }
        public override bool DispatchKeyEvent(KeyEvent e)
        {
            // Only the key-down half of a press is checked, and text made only of whitespace
            // counts as empty.
            if (e.Action == KeyEventActions.Down && e.KeyCode == Keycode.Del &&
                string.IsNullOrWhiteSpace(Control.Text))
            {
                var view = (BackspaceListenerEntry)Element;
                view.OnBackspacePressed();
            }

            // The key still goes to the base handler after the notification.
            return base.DispatchKeyEvent(e);
        }
    }
}
