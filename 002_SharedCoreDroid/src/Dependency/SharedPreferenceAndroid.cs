/*
 * Opens Android shared-preference files by name through the application context, for use by shared
 * code.
 */
using System;
using Android.Content;
using Shared.Core.Dependency;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.Dependency.SharedPreferenceAndroid))]

namespace Shared.Core.Droid.Dependency

{
    public class SharedPreferenceAndroid : ISharedPreference
    {
        private readonly object _locker = new object();

        private static ISharedPreferences GetSharedPreferences(string fileName)
        {
            // Private mode keeps the named preferences file visible only to this app.
            return Platform.AppContext.GetSharedPreferences(fileName, FileCreationMode.Private);
        }
    }
}
