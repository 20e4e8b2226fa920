// Stand-in for Android.OS.Looper and Handler: the app's main thread is one dedicated thread that
// runs the posted actions in order, as Android's main looper does. Its synchronization context posts
// to it, so an await on the main thread comes back to the main thread.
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
            // Starts lazily, on the first use of MainLooper, as a background thread; on Android
            // the main looper runs on the process's own first thread.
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
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // Logs the exception and keeps looping, whereas an uncaught exception on
                    // Android's main thread ends the app.
                    Console.Error.WriteLine("Unhandled exception on the main thread: " + e);
                }
            }
        }
    }

    internal sealed class LooperSynchronizationContext : SynchronizationContext
    {
        private readonly Looper _looper;

        public LooperSynchronizationContext(Looper looper) => _looper = looper;

        public override void Post(SendOrPostCallback d, object state) => _looper.Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (_looper.IsCurrentThread)
            {
                d(state);
                return;
            }

            using var done = new ManualResetEventSlim();
            _looper.Post(() =>
            {
                try
                {
                    d(state);
                }
                finally
                {
                    done.Set();
                }
            });
            done.Wait();
        }

        public override SynchronizationContext CreateCopy() => this;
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
