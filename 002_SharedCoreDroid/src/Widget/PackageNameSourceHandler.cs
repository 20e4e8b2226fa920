/*
 * Loads the launcher icon of the installed package named by a PackageNameSource into Xamarin.Forms
 * Android images. It either renders the icon to a bitmap or sets it on an ImageView as a drawable.
 */
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Shared.Core.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Platform = Xamarin.Essentials.Platform;

namespace Shared.Core.Droid.Widget
{
    public class PackageNameSourceHandler : IImageSourceHandler, IImageViewHandler
    {
        /// <summary>
        /// Draws the icon at its intrinsic size onto an ARGB_8888 bitmap on a worker thread; for
        /// example, a 192×192 icon gives a 192×192 bitmap. The package manager, info and drawable
        /// are disposed only after that work finishes. A package that is not installed makes
        /// GetApplicationInfo throw before any drawing.
        /// </summary>
        public async Task<Bitmap> LoadImageAsync(ImageSource imageSource, Context context, CancellationToken cancelationToken = default)
        {
            var packageName = ((PackageNameSource)imageSource).PackageName;

            using var pm = context.PackageManager;
            using var info = pm.GetApplicationInfo (packageName, PackageInfoFlags.MetaData);
            using var drawable = info.LoadIcon (pm);
            Bitmap bitmap = null;

            await Task.Run (
                () => {
                    bitmap = Bitmap.CreateBitmap(
                        drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);
                    using var canvas = new Canvas(bitmap);
                    drawable.SetBounds(
                        0, 0, canvas.Width, canvas.Height);
                    drawable.Draw(canvas);
                }, cancelationToken);
            return bitmap;
        }

        public Task LoadImageAsync(ImageSource imageSource, ImageView imageView,
                                   CancellationToken cancellationToken = default)
        {
            var packageName = ((PackageNameSource)imageSource).PackageName;

            using var pm = Platform.AppContext.PackageManager;
            var info = pm.GetApplicationInfo (packageName, PackageInfoFlags.MetaData);

            // Errors from loading or assigning the icon are printed and swallowed, and the
            // returned task still completes normally.
            try
            {
                imageView.SetImageDrawable (info.LoadIcon (pm));
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
            }

            return Task.FromResult (true);
        }
    }
}
