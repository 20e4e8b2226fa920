// Stand-in for Android.OS.Looper and Handler: the app's main thread is one dedicated thread that
// runs the posted actions in order, as Android's main looper does.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public class Looper
    {
        private static readonly Lazy<Looper> Main = new Lazy<Looper>(() => new Looper());
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        private Looper()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            _thread.Start();
        }

        public static Looper MainLooper => Main.Value;

        public static Looper MyLooper() => Main.IsValueCreated && Thread.CurrentThread == Main.Value._thread ? Main.Value : null;

        public bool IsCurrentThread => Thread.CurrentThread == _thread;

        public Thread Thread => _thread;

        internal void Post(Action action) => _queue.Add(action);

        private void Loop()
        {
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("Unhandled exception on the main thread: " + e);
                }
            }
        }
    }

    public class Handler
    {
        private readonly Looper _looper;

        public Handler(Looper looper) => _looper = looper;

        public bool Post(Action action)
        {
            _looper.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            new Timer(_ => _looper.Post(action), null, delayMillis, Timeout.Infinite);
            return true;
        }
    }
}
