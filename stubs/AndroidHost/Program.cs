// The launcher, a stand-in for the phone's home screen and display: it starts the app as Android
// does at a tap on its icon, prints the page in front as text after each change, and reads typed
// touches from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;

namespace TordeNex.AndroidHost
{
    public static class Program
    {
        private const string Help = "commands: tap TEXT [#N] | type FIELD TEXT | back | screen | gps LAT LNG | sms TEXT | push TITLE TEXT | say TEXT | photo PATH | quit";

        public static int Main(string[] args)
        {
            var host = new Launcher(Console.Out);
            host.Start();
            Console.WriteLine(Help);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!host.Run(line)) break;
            }
            host.Stop();
            return 0;
        }
    }

    /// <summary>Boots the app and runs typed commands against it.</summary>
    public class Launcher
    {
        private readonly System.IO.TextWriter _out;
        private readonly object _lock = new object();
        private string _shown;
        private Timer _timer;

        public Launcher(System.IO.TextWriter output) => _out = output;

        public void Start()
        {
            AndroidDevice.Boot(typeof(TordeNex.Droid.MainActivity).Assembly);
            _timer = new Timer(_ => Refresh(false), null, 0, 200);
        }

        public void Stop() => _timer?.Dispose();

        /// <summary>The screen as text, read on the main thread, under the tray's notifications.</summary>
        public string Screen()
        {
            string text = null;
            AndroidDevice.RunOnMain(() => text = AndroidDevice.CurrentActivity switch
            {
                null => "(app closed)",
                Xamarin.Forms.Platform.Android.FormsAppCompatActivity => TextScreen.Render(),
                var activity => $"== {activity.GetType().Name} =="
            });
            foreach (var notification in AndroidDevice.Notifications) text = $"(notification {notification})\n" + text;
            return text;
        }

        /// <summary>A tap on a notification of the tray (by its title): it sends its intent and, if it auto-cancels, leaves the tray.</summary>
        private static bool TapNotification(string title)
        {
            var notification = AndroidDevice.Notifications.LastOrDefault(n => n.Title == title || n.ToString() == title);
            if (notification == null) return false;
            if (notification.AutoCancel) AndroidDevice.CancelNotification(notification.Id);
            notification.ContentIntent?.Send();
            return true;
        }

        /// <summary>Prints the screen when it changed since it was last printed (or always, when forced).</summary>
        public void Refresh(bool force)
        {
            lock (_lock)
            {
                var text = Screen();
                if (!force && text == _shown) return;
                _shown = text;
                _out.WriteLine(text);
                _out.Flush();
            }
        }

        /// <summary>Runs one typed command; false once the user quits.</summary>
        public bool Run(string line)
        {
            var parts = (line ?? string.Empty).Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            var rest = parts.Length > 1 ? parts[1] : string.Empty;
            var ok = true;
            switch (parts[0].ToLowerInvariant())
            {
                case "quit":
                    return false;
                case "screen":
                    Refresh(true);
                    return true;
                case "tap":
                    AndroidDevice.RunOnMain(() => ok = AndroidDevice.CurrentActivity is Xamarin.Forms.Platform.Android.FormsAppCompatActivity && TextScreen.Tap(rest));
                    ok = ok || TapNotification(rest);
                    break;
                case "type":
                    AndroidDevice.RunOnMain(() => ok = TextScreen.Type(rest));
                    break;
                case "back":
                    AndroidDevice.Back();
                    break;
                case "gps":
                    var at = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    ok = at.Length == 2 && double.TryParse(at[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lat)
                         && double.TryParse(at[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var lng);
                    if (ok) AndroidDevice.SetLocation(double.Parse(at[0], System.Globalization.CultureInfo.InvariantCulture), double.Parse(at[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "sms":
                    ok = AndroidDevice.ReceiveSms(rest);
                    break;
                case "push":
                    var push = rest.Split(' ', 2);
                    AndroidDevice.ReceivePush(push[0], push.Length > 1 ? push[1] : string.Empty, new Dictionary<string, string>());
                    break;
                case "photo":
                    // The picture the phone's photo picker returns from now on.
                    ok = System.IO.File.Exists(rest);
                    if (ok) AndroidDevice.GalleryPhoto = System.IO.Path.GetFullPath(rest);
                    break;
                case "say":
                    var heard = new Intent().PutExtra("query", rest);
                    AndroidDevice.FinishExternal(Result.Ok, heard);
                    break;
                default:
                    ok = false;
                    break;
            }
            if (!ok) _out.WriteLine($"(nothing to do for: {line})");
            AndroidDevice.WaitForIdle();
            Refresh(false);
            return true;
        }
    }
}
