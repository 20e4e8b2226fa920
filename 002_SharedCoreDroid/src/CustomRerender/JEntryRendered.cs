using Android.Content;
using Xamarin.Forms.Platform.Android;

namespace Shared.Core.Droid.CustomRerender
{
    /// <summary>Base of the app's entry renderers.</summary>
    public class JEntryRendered : EntryRenderer
    {
        public JEntryRendered(Context context) : base(context)
        {
        }
    }
}
