// Stand-in for the phone API (Xamarin.Forms.Platform.Android, not available here): the activity that
// hosts a Xamarin.Forms application. Nothing is drawn: the app is kept in CurrentApplication, gets
// start/sleep/resume from the activity's lifecycle, its pages get Appearing/Disappearing as the
// platform's renderers send them (main page, navigation pushes and pops, modal pages), and the back
// key goes to its pages.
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
        private bool _shown;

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
            application.PropertyChanging += (s, e) => { if (e.PropertyName == "MainPage" && _shown) application.MainPage?.SendDisappearing(); };
            application.PropertyChanged += (s, e) => { if (e.PropertyName == "MainPage" && _shown) Show(application.MainPage); };
            application.ModalPushed += (s, e) => { Under(e.Modal)?.SendDisappearing(); Show(e.Modal); };
            application.ModalPopped += (s, e) => { e.Modal.SendDisappearing(); Top()?.SendAppearing(); };
            _started = false;
            _sleeping = false;
            _shown = false;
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

        protected override void OnResume()
        {
            base.OnResume();
            if (_application == null || _shown) return;
            _shown = true;
            Show(_application.MainPage);
        }

        /// <summary>What a renderer does when a page is put on screen: it appears, and the pages a
        /// navigation page pushes or pops over it appear and disappear in turn.</summary>
        private static void Show(Page page)
        {
            if (page == null) return;
            if (page is NavigationPage navigation && !navigation.IsSet(HookedProperty))
            {
                navigation.SetValue(HookedProperty, true);
                navigation.Pushed += (s, e) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    if (stack.Count > 1) stack[stack.Count - 2].SendDisappearing();
                    e.Page.SendAppearing();
                };
                navigation.Popped += (s, e) =>
                {
                    e.Page.SendDisappearing();
                    navigation.CurrentPage?.SendAppearing();
                };
            }
            page.SendAppearing();
        }

        private static readonly BindableProperty HookedProperty =
            BindableProperty.CreateAttached("Hooked", typeof(bool), typeof(FormsAppCompatActivity), false);

        private Page Top() => _application?.MainPage?.Navigation.ModalStack.LastOrDefault() ?? _application?.MainPage;

        private Page Under(Page modal)
        {
            var stack = _application?.MainPage?.Navigation.ModalStack;
            var index = stack?.ToList().IndexOf(modal) ?? -1;
            return index > 0 ? stack[index - 1] : _application?.MainPage;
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
