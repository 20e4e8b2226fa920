/*
 * Launcher splash screen that, on each resume, starts MainActivity after a brief delay, passing
 * along the launching extras, then finishes itself so it never stays in the back stack.
 */
using System;
using Android.App;
using Android.Content;
using AndroidX.AppCompat.App;
using System.Threading.Tasks;

namespace TordeNex.Droid
{
    [Activity(Theme = "@style/SplashTheme", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : AppCompatActivity
    {
        protected override async void OnResume()
        {
            base.OnResume();

            Intent intent = new Intent(this, typeof(MainActivity));
            // Extras are copied only when the launching intent carries some.
            if (Intent.Extras != null)
            {
                intent.PutExtras(Intent.Extras);
            }
            // ClearTop with SingleTop reuses a running MainActivity instead of stacking another
            // one.
            intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            await Task.Delay(100);
            StartActivity(intent);
            Finish();
        }
    }
}
