// Stand-in for Xamarin.Essentials.MainThread: posts to the phone stand-in's main looper.
using System;
using Android.OS;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        private static readonly Handler Handler = new Handler(Looper.MainLooper);

        public static bool IsMainThread => Looper.MainLooper.IsCurrentThread;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread) action();
            else Handler.Post(action);
        }
    }
}
