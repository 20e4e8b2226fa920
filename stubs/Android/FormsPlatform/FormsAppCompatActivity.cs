// Stand-in for the phone API (Xamarin.Forms.Platform.Android, not available here): the activity that
// hosts a Xamarin.Forms application. Nothing is drawn: the app is kept in CurrentApplication, gets
// start/sleep/resume from the activity's lifecycle and the back key goes to its pages.
using System;
using System.Linq;
using AndroidX.AppCompat.App;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        private global::Xamarin.Forms.Application _application;
        private bool _started;
        private bool _sleeping;

        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        /// <summary>The application the last LoadApplication loaded (what the screen shows).</summary>
        public static global::Xamarin.Forms.Application CurrentApplication { get; private set; }

        protected void LoadApplication(global::Xamarin.Forms.Application application)
        {
            if (!Forms.IsInitialized) throw new InvalidOperationException("Call Forms.Init() before LoadApplication()");
            _application = application ?? throw new ArgumentNullException(nameof(application));
            global::Xamarin.Forms.Application.Current = application;
            CurrentApplication = application;
            _started = false;
            _sleeping = false;
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_application == null) return;
            if (!_started)
            {
                _started = true;
                _application.SendStart();
            }
            else if (_sleeping)
            {
                _sleeping = false;
                _application.SendResume();
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_application == null || !_started) return;
            _sleeping = true;
            _application.SendSleep();
        }

        /// <summary>The top modal page gets the back key first (popped if it does not handle it), then
        /// the main page (a NavigationPage pops); if nothing handles it the activity finishes.</summary>
        public override void OnBackPressed()
        {
            var main = _application?.MainPage;
            var modal = main?.Navigation.ModalStack.LastOrDefault();
            if (modal != null)
            {
                if (!modal.SendBackButtonPressed()) main.Navigation.PopModalAsync();
                return;
            }

            if (main?.SendBackButtonPressed() == true) return;
            base.OnBackPressed();
        }
    }
}
